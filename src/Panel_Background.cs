/*
 * Background page that caches the UFO Animator and the Cloud panel in Awake and then toggles them.
 * SwitchAnim plays the UFO music, sets the "New Int" parameter to 1 and hides the clouds.
 * RturnAnim shows the clouds again and sets the parameter back to 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class Panel_Background : BaseUIPage
{
    Slider slider;
    Animator anim;
    GameObject CloudPanel;
    public Panel_Background() : base(UIPageType.BackGround, UIPageMode.DoNothing, UIPageCollider.None) { }

    protected override string PrefabPathName() { return "Prefabs/UI/Panel_Background"; }

    protected override void Awake()
    {
        anim = transform.Find("Anchors_Top/Image_UFO").GetComponent<Animator>();
        CloudPanel= transform.Find("Cloud").gameObject;
    }
    public void SwitchAnim()
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Game_UFO);
        anim.SetInteger("New Int", 1);
        RunAnimation(CloudPanel, "云隐藏");
        
    }
    public void RturnAnim()
    {
        RunAnimation(CloudPanel, "云显示");
        anim.ResetTrigger("New Int");
        anim.SetInteger("New Int", 0);
    }
}

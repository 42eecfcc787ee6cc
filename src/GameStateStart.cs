/// <summary>
/// Start state; entering it shows the UIGameStart page, with no other hooks.
/// </summary>
public class GameStateStart : BaseGameState
{
    public GameStateStart()
    {
        state = GameStateEnum.Start;
    }

    public override void EnterState()
    {
        UIManager.Instance.ShowPage<UIGameStart>();
    }
}

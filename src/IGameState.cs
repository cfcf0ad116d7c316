		
/// <summary>
/// Contract for one game state; each hook receives the owning GameLogic.
/// </summary>
public interface IGameState
{				
    void enterState( GameLogic game ); 
    void update( GameLogic game );
    void lateUpdate( GameLogic game );
    void onGUI( GameLogic game );
    void exitState( GameLogic game );
}

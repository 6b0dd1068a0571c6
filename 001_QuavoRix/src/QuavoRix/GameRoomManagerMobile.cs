/*
 * Declares a GameRoomManager subclass that adds no members of its own.
 */
namespace QuavoRix
{
    public class GameRoomManagerMobile : GameRoomManager
    {
        
    }
}

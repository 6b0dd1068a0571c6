/*
 * Declares an empty subclass inheriting all behaviour from GameRoomManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace QuavoRix
{
    public class GameRoomManagerPC : GameRoomManager
    {
    }

}

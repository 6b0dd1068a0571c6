/*
 * Base component for a game-result view. On enable it resets the stage id to empty and the result
 * time to the current UTC time, and subscribes to language changes and server messages. Subclasses
 * fill in the two virtual hooks.
 */
using System;
using Sfs2X.Entities.Data;
using SFSHandlers;
using UnityEngine;

namespace QuavoRix
{
    public class GameResultPanel : MonoBehaviour
    {
        public ServerConnection serverConnection;

        public uString gameName;
        public uString stageId;
        public uDateTime resultTime;
        public uNumber[] resultBalls;
        public uNumber resultQuavoRix;

        #region Init
        private void OnEnable()
        {
            stageId.Value = string.Empty;
            resultTime.Value = DateTime.UtcNow;
            Localization.CurrentLanguageUpdated += OnLanguageUpdate;
            serverConnection.ServerMessageReceived += OnServerMsg;
            // Called once straight away, because the event only fires on later language changes
            // and the text must already match the current language.
            OnLanguageUpdate();
        }
        private void OnDisable()
        {
            Localization.CurrentLanguageUpdated -= OnLanguageUpdate;
            serverConnection.ServerMessageReceived -= OnServerMsg;
        }
        protected virtual void OnLanguageUpdate() { }
        #endregion Init

        #region Server
        protected virtual void OnServerMsg(string cmd, string room, SFSObject dataObj) { }
        #endregion Server
    }
}

/*
 * Maps keyboard keys to the local player's table actions, simulated card clicks and six canned
 * chat messages. Update tests keys in a fixed else-if chain, so at most one branch acts per frame,
 * and forwards each action to mySeat.turnPanel or to a card's click handler. The canned messages
 * live in SavedData. They are loaded from and saved to "gpsh.dat" through LocalData, mirrored into
 * chatMsgsField, and reloaded whenever the panel activates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;

public class GameplayShortcuts : MonoBehaviour
{
    public GameTable gameTable;
    public GameSeat mySeat;

    public SFSChatBox chatBox;
    public InputField[] chatMsgsField;
    public InputField[] allInputFields;

    public Panel panel;
    public SavedData savedData = new SavedData();
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a single Panel_Activated handler
    /// across enable cycles.
    /// </summary>
    private void OnEnable()
    {
        panel.Activated += Panel_Activated;
        LoadChatMsgs();
    }

    private void OnDisable()
    {
        panel.Activated -= Panel_Activated;
    }

    void Update()
    {
        // No key checks run on frames without a new key press.
        if (Input.anyKeyDown)
        {
            // Delete invokes fold then stand, and End invokes check, call and discard, all in the
            // same frame.
            if (Input.GetKeyDown(KeyCode.Delete))
            {
                OnFoldBtn();
                OnStandBtn();
            }
            else if (Input.GetKeyDown(KeyCode.End))
            {
                OnCheckBtn();
                OnCallBtn();
                OnDiscardBtn();
            }

            else if (Input.GetKeyDown(KeyCode.Home))
            {
                On3QtPotBtn();
            }
            
            else if (Input.GetKeyDown(KeyCode.PageDown))
            {
                OnBetBtn();
                OnRaiseBtn();
            }
            
            else if (Input.GetKeyDown(KeyCode.PageUp))
            {
                OnPotBtn();
            }
            
            else if (Input.GetKeyDown(KeyCode.Insert))
            {
                OnHalfPotBtn();
            }
            
            else if (Input.GetKeyDown(KeyCode.Backslash))
            {
                OnBringInBtn();
            }
            
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                OnUncoverCardBtn();
            }
            
            else if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
            {
                OnSelectCardBtn(0);
            }
            
            else if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
            {
                OnSelectCardBtn(1);
            }
            
            else if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
            {
                OnSelectCardBtn(2);
            }
            
            else if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
            {
                OnSelectCardBtn(3);
            }
            
            else if (Input.GetKeyDown(KeyCode.W))
            {
                SendChatMsg(0);
            }
            
            else if (Input.GetKeyDown(KeyCode.G))
            {
                SendChatMsg(1);
            }
            
            else if (Input.GetKeyDown(KeyCode.N))
            {
                SendChatMsg(2);
            }
            
            else if (Input.GetKeyDown(KeyCode.S))
            {
                SendChatMsg(3);
            }
            
            else if (Input.GetKeyDown(KeyCode.L))
            {
                SendChatMsg(4);
            }
            
            else if (Input.GetKeyDown(KeyCode.A))
            {
                SendChatMsg(5);
            }
        }
    }

    public void OnFoldBtn()
    {
        Debug.Log("OnFoldBtn");
        mySeat.turnPanel.Fold();
    }
    
    public void OnCheckBtn()
    {
        Debug.Log("OnCheckBtn");
        mySeat.turnPanel.Check();
    }

    public void OnCallBtn()
    {
        Debug.Log("OnCallBtn");
        mySeat.turnPanel.Call();
    }

    public void OnBetBtn()
    {
        Debug.Log("OnBetBtn");
        mySeat.turnPanel.Bet();
    }
    
    public void OnRaiseBtn()
    {
        Debug.Log("OnRaiseBtn");
        mySeat.turnPanel.Raise();
    }

    public void OnHalfPotBtn()
    {
        Debug.Log("OnHalfPotBtn");
        mySeat.turnPanel.RaiseHalfPot();
    }

    public void On3QtPotBtn()
    {
        Debug.Log("On3QtPotBtn");
        mySeat.turnPanel.RaiseThirdQuarterPot();
    }

    public void OnPotBtn()
    {
        Debug.Log("OnPotBtn");
        mySeat.turnPanel.RaiseFullPot();
    }

    public void OnBringInBtn()
    {
        Debug.Log("OnBringInBtn");
        mySeat.turnPanel.BringIn();
    }

    public void OnStandBtn()
    {
        Debug.Log("OnStandBtn");
        mySeat.turnPanel.Stand();
    }

    public void OnDiscardBtn()
    {
        Debug.Log("OnDiscardBtn");
        mySeat.turnPanel.Discard();
    }

    public void OnSelectCardBtn(int c)
    {
        Debug.Log("OnSelectCardBtn");
        // Indices past the current hand are ignored, e.g. key 4 with a three-card hand does
        // nothing.
        if (mySeat.playerCards.cards.Count > c)
        {
            SendClick(mySeat.playerCards.cards[c].gameObject);
        }
    }

    public void OnUncoverCardBtn()
    {
        Debug.Log("OnUncoverCardBtn");
        // Uncovers every card of the local hand that is still covered.
        for (int i = 0; i < mySeat.playerCards.cards.Count; i++)
        {
            if(mySeat.playerCards.cards[i].covered)
            {
                mySeat.playerCards.cards[i].Cover(false, true);
            }
        }
    }

    /// <summary>
    /// Inactive objects are skipped. A click handler is searched on the object, then its children,
    /// and one must exist, since the click goes straight to it with a PointerEventData for the
    /// current EventSystem.
    /// </summary>
    void SendClick(GameObject go)
    {
        if(!go.activeInHierarchy)
        {
            return;
        }
        
        IPointerClickHandler clickEvent = go.GetComponent<IPointerClickHandler>();
        if (clickEvent == null)
        {
            clickEvent = go.GetComponentInChildren<IPointerClickHandler>(); // searching on children
        }
        
        clickEvent.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    private void Panel_Activated()
    {
        LoadChatMsgs();
    }

    /// <summary>
    /// The file is read only while the in-memory list is empty. If loading yields null, the current
    /// field texts become the saved data and are written out. Otherwise the messages fill the
    /// fields up to the shorter of the two lengths.
    /// </summary>
    public void LoadChatMsgs()
    {
        if(savedData.chatMsgs.Length == 0)
        {
            savedData = LocalData.Load<SavedData>("gpsh.dat");
        }
        if(savedData == null)
        {
            SaveChatMsgs();
        }
        else
        {
            for (int i = 0; i < savedData.chatMsgs.Length && i < chatMsgsField.Length; i++)
            {
                chatMsgsField[i].text = savedData.chatMsgs[i];
            }
        }

        print(savedData.chatMsgs.GetDump());
    }

    /// <summary>
    /// Replaces savedData with one entry per chatMsgsField text and persists it.
    /// </summary>
    public void SaveChatMsgs()
    {
        savedData = new SavedData();
        savedData.chatMsgs = new string[chatMsgsField.Length];
        for (int i = 0; i < chatMsgsField.Length; i++)
        {
            savedData.chatMsgs[i] = chatMsgsField[i].text;
        }

        LocalData.Save("gpsh.dat", savedData);
    
        print(savedData.chatMsgs.GetDump());
    }

    /// <summary>
    /// Puts the chosen message into the chat box input, sends it and clears the input. Indices
    /// beyond the saved messages are ignored.
    /// </summary>
    public void SendChatMsg(int i)
    {
        Debug.Log("SendChatMsg");
        // A focused input field means the key is being typed, so no message is sent.
        if(allInputFields != null)
        for (int j = 0; j < allInputFields.Length; j++)
        {
            if(allInputFields[j] != null && allInputFields[j].isFocused)
            {
                return;
            }
        }

        if(savedData.chatMsgs.Length > i)
        {
            chatBox.msgInputField.text = savedData.chatMsgs[i];
            chatBox.SendNewMsg();
            chatBox.msgInputField.text = string.Empty;
        }
    }


    /// <summary>
    /// The empty default array lets Length checks work before anything is loaded.
    /// </summary>
    [Serializable]
    public class SavedData
    {
        public string[] chatMsgs = new string[0];
    }
}

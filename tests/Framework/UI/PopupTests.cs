/*
 * Checks the shared Popup. Show fills the title, the message and one or two buttons, and a click
 * hides the popup before it runs the button's action.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PopupTests
{
    [Fact]
    public void ButtonsDismissThenRunTheirAction()
    {
        EngineLoop.Reset();
        string clicked = null;
        Popup.Show("Exit", "Leave Table?", "Yes", () => clicked = "yes", "No", () => clicked = "no");
        var popup = Object.FindObjectOfType<Popup>();
        Assert.Equal("Leave Table?", popup.message.text);
        Assert.True(popup.button2.gameObject.activeSelf);

        popup.button2.onClick.Invoke();
        Assert.Equal("no", clicked);
        Assert.False(popup.gameObject.activeSelf);

        // This action opens another popup; the popup ends visible with the new title only because
        // dismissal happens before the action.
        Popup.Show("Error", "Failed", "Ok", () => Popup.Show("Next", "Shown by the action", "Ok", Popup.Dismiss));
        // A single-button Show hides button2.
        Assert.False(popup.button2.gameObject.activeSelf);
        popup.button1.onClick.Invoke();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Next", popup.title.text);
    }
}

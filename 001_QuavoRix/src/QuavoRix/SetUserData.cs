/*
 * Each time the object is enabled, copies the player's name, avatar URL and balance into bound UI
 * values: the cash balance in cash games, the chip balance otherwise. The values are copied once
 * per enable. TakeScreenshot also plays a sound and shows a toast half a second later.
 */
using UnityEngine;

namespace QuavoRix {
  public class SetUserData : MonoBehaviour {

    [SerializeField] GameSession gameSession;

    [SerializeField] uString userName;
    [SerializeField] uNumber userCash;
    [SerializeField] uImage userImage;

    private void OnEnable() {
      print("User Avatar 2: " + UserStatics.avatar2Url.WithColorTag(Color.cyan));
      userImage.url = UserStatics.avatar2Url;
      userName.Value = UserStatics.Username.Value;
      if(gameSession.isCashGame.Value) {
        userCash.Value = Cashier.AvailableCashBalance.Value;
      } else {
        userCash.Value = Cashier.ChipBalance.Value;
      }
    }
    public void TakeScreenshot() {
      Screenshot.Take();
      AudioPlayer.PlaySFX("Screenshot", 0);
      string galleryName = "Gallery/JalraVo";
      new Delayed.Action<string>(Toast.Show, string.Format("{0} {1}", Localization.GetString("screenshot_saved", "Screenshot saved to"), galleryName), 0.5f);
    }
  }
}

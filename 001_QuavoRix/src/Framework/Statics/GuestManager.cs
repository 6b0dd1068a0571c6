using UnityEngine.SceneManagement;

/// <summary>
/// Gate for what guests may not do: a signed-in user passes; a guest is asked to log in.
/// </summary>
public static class GuestManager
{
    public static bool NotGuest()
    {
        if (!UserStatics.isGuest)
            return true;

        Popup.Show(Localization.GetString("login", "Login"), Localization.GetString("login_to_continue", "Please log in to continue."),
            Localization.GetString("login", "Login"), () => SceneManager.LoadScene(GameStatics.loginScene), Localization.CommonStrings.cancel);
        return false;
    }
}

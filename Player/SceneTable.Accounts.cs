// The Player's scene table: what the account views (login, register) need of the scenes.
namespace Player
{
    public static partial class SceneTable
    {
        static partial void Accounts(string scene)
        {
            if (scene != null) return;
            // The legacy login panels slide their buttons in and out; the last one's tween ends the move.
            Size("LoginMainView.lstButtons", 2);
            Size("LoginView.leftButtons", 1);
            Size("LoginView.rightButtons", 1);
            Size("RegisterView.leftButtons", 1);
            Size("RegisterView.rightButtons", 1);
        }
    }
}

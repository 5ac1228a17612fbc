/*
 * Scene controller base; LoadScene<T> hands T and its arguments to UIManager.Load.
 */
namespace SyroLio.UI
{
    public abstract class UISceneController : UIController
    {
        public void LoadScene<T>(params object[] args) where T : UISceneController
        {
            UIManager.Load(typeof(T), args);
        }
    }
}

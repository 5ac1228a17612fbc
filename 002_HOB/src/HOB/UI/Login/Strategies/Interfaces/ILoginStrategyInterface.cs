/*
 * Contract for a login strategy that sets up the login scene view.
 */
namespace HOB.UI.Login.Strategies.Interfaces
{
    public interface ILoginStrategyInterface
    {
        void SetUp(LoginSceneView view);
    }
}

using System.Linq;
using Xunit;

namespace HOB.Tests.Jobs
{
    public class LoginJobsTests
    {
        [Fact]
        public void SplashShowsLoginForANewPlayer()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server))
            {
                player.WaitFor(6, "Login/View/LoginButtonsComponent/emailButton", "button");
            }
        }

        [Fact]
        public void SignUpByEmailReachesMainMenu()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server))
            {
                player.SignInByEmail("ann@example.com");
            }
        }
    }
}

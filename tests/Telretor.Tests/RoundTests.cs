// Jobs of a round: launch, start, play, pause, revive offer, results.
using Telretor.Application;
using Xunit;

namespace Telretor.Tests
{
	public class RoundTests : GameTest
	{
		static string Shown(Telretor.Entities.Text text) => text.GetComponent<UnityEngine.UI.Text>().text;

		[Fact]
		public void LaunchOpensDailyRewardFirstThenMenuWithStoredBestAndCoins()
		{
			Launch();
			Assert.Equal(Controller.State.PROMOTION, controller.state);

			Launch(() =>
			{
				Storage.SetInt("promotion.time", Times.Now());
				Storage.SetInt("values.score.best", 42);
				Storage.SetInt("values.currency", 7);
			});
			Wait(1);
			Assert.Equal(Controller.State.MENU, controller.state);
			Assert.Equal("BEST 42", Shown(((Telretor.Application.Misc.DisplayScore)controller.screens.menu.score).text));
			Assert.Equal("7", Shown(controller.counter.texts.currency));
			Assert.True(controller.screens.menu.buttons.start.gameObject.activeInHierarchy);
		}
	}
}

using Xunit;

public class MenuJobTests {
	[Fact]
	public void thePartyListShowsNumberedPartiesWithTheSecondLocked() {
		string output = Session.play("wait 2\nshow\nquit\n");

		Assert.Contains("PartyCard/Title \"1. INTRO\"", output);
		Assert.Contains("PartyCard/Title \"2. MOVES\"", output);
		Assert.Contains("PartyCard/LockPanel/Text \"LOCKED\"", output);
		Assert.DoesNotContain("exception:", output);
	}
}

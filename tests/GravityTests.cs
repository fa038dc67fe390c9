using UnityEngine;
using Xunit;

public class GravityTests : EngineTest {
	[Fact]
	public void Keypad6TurnsGravityRightAndTranslateFollowsIt() {
		Translate translate = null;
		Engine.Build(() => {
			new GameObject("GravityTest", typeof(GravityTest));
			translate = new GameObject("Block", typeof(Translate)).GetComponent<Translate>();
			translate.speed = 2;
			translate.LimitMin = new Vector3(-1, 0, -1);
			translate.LimitMax = new Vector3(1, 1, 1);
		});
		Engine.Tap(KeyCode.Keypad6);
		Engine.Run(0.2f);
		Near(new Vector3(1, 0, 0), Physics.gravity);
		Assert.InRange(translate.transform.position.x, 0.35f, 0.45f);
		Engine.Run(1);
		Near(new Vector3(1, 0, 0), translate.transform.position);
	}
}

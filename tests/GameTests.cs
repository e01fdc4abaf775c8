using UnityEngine;
using Xunit;

// The engine's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	[Fact]
	public void WiiPlayButtonStartsAGameAndF12EndsIt() {
		Scene.Build();
		Scene.Run(2);
		Input.click = new Vector2(512, 450);
		Scene.Run(5);
		Assert.Equal(Menu.GameState.game, Menu.SP.gameState);
		Assert.True(GameObject.Find("paperPlane(Clone)").transform.position.y < -1);

		Input.keysDown.Add(KeyCode.F12);
		Scene.Run(3);
		Assert.Equal(Menu.GameState.gameOver, Menu.SP.gameState);
		Assert.Null(GameObject.Find("paperPlane(Clone)"));
	}
}

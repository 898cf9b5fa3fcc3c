/*
 * Tests camera aiming in a round. Each test builds its round through Round, which sets whether the
 * device has a gyroscope and puts the sensor rotation at rest before RoundScene.Start runs the
 * optional setup. The tests then check which camera control the game picked and how far the game
 * camera's Euler angles move after drags or sensor rotations. Yaw is checked as an offset from 90
 * degrees, the heading the camera keeps when nothing turns it. The class is disposable so that
 * xUnit clears the static gyroscope flag after each test.
 */
using System;
using UnityEngine;
using Xunit;

/// J6: aiming in a round: the camera control the selector picks from the device and the Controls screen, a
/// touch drag with its sensitivity and pitch inversion, and the gyroscope's rotation-vector and orientation
/// sensor controls.
public class AimTests : IDisposable
{
	/// The sensors are static: later tests get a device without a gyroscope.
	public void Dispose() { Sensor.SetAvailable(Sensor.Type.Gyroscope, false); }

	[Fact]
	public void TheControlsScreenChoosesTouchAndItsSensitivityAndADragTurnsTheCamera()
	{
		// This is declared outside the setup lambda so the round's body can check that the
		// Controls screen was destroyed.
		ControlsLogic logic = null;
		// The device has a gyroscope here, so touch can only be chosen on the Controls screen
		// opened during setup.
		using (Game game = Round(true, g =>
		{
			GameObject controls = Game.Element("Controls Element", typeof(ControlsLogic));
			ControlsLogic prefab = controls.GetComponent<ControlsLogic>();
			// Item gives both items green as their selected color, so the background colors
			// asserted below show which item is selected.
			prefab.gyroItem = Item(controls, "Gyro", false);
			prefab.touchItem = Item(controls, "Touch", true);
			prefab.gyroText = Game.Child<UILabel>(controls, "Gyro Text");
			SensitivityDigit sensitivity = Game.Child<SensitivityDigit>(controls, "Sensitivity");
			sensitivity.label = Game.Child<UILabel>(sensitivity.gameObject, "Digit");
			sensitivity.plus = Button(sensitivity, "Plus", 1);
			sensitivity.minus = Button(sensitivity, "Minus", -1);
			// Registers blank prefabs for any other ControlsView elements that are not registered
			// yet, so that opening the view finds every element it needs.
			Game.Blanks(typeof(ControlsView));
			new GameObject("Controls", typeof(ControlsButton)).SendMessage("OnClick");
			g.Frames(1f);
			logic = RoundScene.Find<ControlsLogic>();
			SensitivityDigit digit = RoundScene.Find<SensitivityDigit>();
			// With a gyroscope present, the gyro item starts selected and touch does not.
			Assert.Equal(new[] { Color.green, Color.white }, new[] { Background(logic.gyroItem), Background(logic.touchItem) });
			Assert.Equal("Adjust your aim by moving your device left, right, up and down.", logic.gyroText.text);
			// The digit starts at 5, and one Plus click takes it to the 6 that the drag arithmetic
			// below assumes.
			Assert.Equal("5", digit.label.text);
			digit.plus.SendMessage("OnClick");
			Assert.Equal("6", digit.label.text);
			// Choosing touch and running one second closes the screen. The Unity object found
			// earlier then reads as false in the first check below.
			logic.touchItem.GetComponent<ControlsItemSelectButton>().SendMessage("OnClick");
			g.Frames(1f);
		}))
		{
			Assert.False(logic);
			Assert.IsType<TouchCameraControl>(ShootingGame.Instance.controls.cameraControl);
			// Digit 6 (base 5 at digit 5, power 2) gives 7.2, times a fixed 1/30 s frame and 160/240 dpi: 0.16 degrees a pixel.
			RoundScene.Drag(game, 100f, 60f);
			// 100 pixels at 0.16 degrees a pixel is 16 degrees of yaw. 60 pixels is 9.6 degrees of
			// pitch, which reads as 350.4 in eulerAngles and as -9.6 through DeltaAngle.
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.y, 90f + 16f - 1.5f, 90f + 16f + 1.5f);
			Assert.InRange(Mathf.DeltaAngle(0f, Broker.GameCamera.transform.eulerAngles.x), -9.6f - 1.5f, -9.6f + 1.5f);
			// With inversion on, the same 60-pixel vertical drag turns the pitch the other way,
			// from -9.6 back to about 0.
			ELMERIA.Config.GetBool("touchPitchInvert").Value = true;
			RoundScene.Drag(game, 0f, 60f);
			Assert.InRange(Mathf.DeltaAngle(0f, Broker.GameCamera.transform.eulerAngles.x), -1.5f, 1.5f);
			// The same drag back at twice the frame rate turns as far.
			RoundScene.Drag(game, -100f, 0f, 1f / 60f);
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.y, 90f - 1.5f, 90f + 1.5f);
			Assert.Empty(Game.Errors);
		}
	}

	/// <summary>
	/// Builds one selectable controls row under the prefab: a sliced-sprite background, green when
	/// selected, and a select button that chooses either touch or gyro.
	/// </summary>
	static ControlsItem Item(GameObject controls, string name, bool isTouch)
	{
		ControlsItem item = Game.Child<ControlsItem>(controls, name);
		item.background = Game.Child(item.gameObject, "Background", typeof(UISlicedSprite));
		item.selectedColor = Color.green;
		item.gameObject.AddComponent<ControlsItemSelectButton>().isTouch = isTouch;
		return item;
	}

	/// <summary>
	/// The selection is read from the background sprite's color.
	/// </summary>
	static Color Background(ControlsItem item) { return item.background.GetComponent<UISlicedSprite>().color; }

	/// <summary>
	/// Each button steps the shared digit by its increment (+1 or -1) when clicked.
	/// </summary>
	static UIButton Button(SensitivityDigit digit, string name, int increment)
	{
		UIButton button = Game.Child<UIButton>(digit.gameObject, name);
		SensitivityButton press = button.gameObject.AddComponent<SensitivityButton>();
		press.digit = digit;
		press.increment = increment;
		return button;
	}

	[Fact]
	public void WithAGyroscopeTheRotationVectorTurnsTheCameraAndWithoutOneTheOrientationSensorDoes()
	{
		using (Game game = Round(true))
		{
			// With a gyroscope, the rotation-vector control is chosen, and it makes the
			// rotation-vector sensor the active one.
			Assert.IsType<GyroDroidRotationVectorCameraControl>(ShootingGame.Instance.controls.cameraControl);
			Assert.Equal(Sensor.Type.RotationVector, SensorHelper.activeRotation);
			// Euler(5, 10, 0) must show as pitch 5 and yaw 90 + 10, within a degree, after half a
			// second.
			SensorHelper.rotation = Quaternion.Euler(5f, 10f, 0f);
			game.Frames(0.5f);
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.y, 90f + 10f - 1f, 90f + 10f + 1f);
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.x, 5f - 1f, 5f + 1f);
		}
		// cameraControlsSet is set in setup, before the round reads it.
		using (Game game = Round(false, g => ELMERIA.Config.GetBool("cameraControlsSet").Value = true))
		{
			Assert.IsType<GyroDroidOrientationCameraControl>(ShootingGame.Instance.controls.cameraControl);
			Assert.Equal(Sensor.Type.Orientation, SensorHelper.activeRotation);
			SensorHelper.rotation = Quaternion.Euler(5f, 10f, 0f);
			// The biquad low-pass filter turns the camera part-way, then settles at the tilt.
			game.Frames(2f);
			// After 2 s the filtered camera has moved only part of the way: x is between 0.5 and 4
			// of the target 5, and y is between 90.5 and 98 of the target 100.
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.x, 0.5f, 4f);
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.y, 90.5f, 98f);
			game.Frames(8f);
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.x, 5f - 1.5f, 5f + 1.5f);
			Assert.InRange(Broker.GameCamera.transform.eulerAngles.y, 90f + 10f - 1.5f, 90f + 10f + 1.5f);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void TheBasketWatcherLeavesTheYawAloneWhileTheCameraLooksDownAtACenteredBasket()
	{
		using (Game game = new Game(boot: false))
		{
			Transform camera = new GameObject("Game Camera", typeof(Camera)).transform;
			// The round is not booted; only this camera and the watcher exist. The basket at (9,
			// 3, 0) sits on the camera's forward x axis at z 0.
			camera.rotation = Quaternion.Euler(40f, 90f, 0f);
			PlayerBasketWatcher watcher = new GameObject("Watcher").AddComponent<PlayerBasketWatcher>();
			watcher.basket = new GameObject("Basket");
			watcher.basket.transform.position = new Vector3(9f, 3f, 0f);
			game.Frames(0.1f);
			// Assert.Equal with a precision of 1 compares the yaw to one decimal place.
			Assert.Equal(90f, camera.eulerAngles.y, 1);
		}
	}

	/// A round on a device with or without a gyroscope, its sensors at rest.
	static Game Round(bool gyroscope, Action<Game> setup = null)
	{
		// The sensor state is static, so each round sets it here rather than trusting the one an
		// earlier test left.
		Sensor.SetAvailable(Sensor.Type.Gyroscope, gyroscope);
		SensorHelper.rotation = Quaternion.identity;
		return RoundScene.Start(setup: setup);
	}
}

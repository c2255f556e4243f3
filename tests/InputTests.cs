using UnityEngine;
using Xunit;

public class InputTests : GameTest
{
	static void Touch(int id, float x, float y, TouchPhase phase, float dx = 0, float dy = 0)
	{
		Input.SetTouches(new Touch { fingerId = id, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase });
	}

	[Fact]
	public void KeyEdgesAndAxes()
	{
		qInput.SetKey("Use");
		qInput.SetAxis("Zoom", 0.5f);
		Host.Step();
		Assert.True(qInput.GetKeyDown("Use") && qInput.GetKey("Use"));
		Host.Step();
		Assert.False(qInput.GetKeyDown("Use"));
		Assert.True(qInput.GetKey("Use"));
		qInput.SetKeyUp("Use");
		Host.Step();
		Assert.True(qInput.GetKeyUp("Use"));
		Assert.False(qInput.GetKey("Use"));
		Host.Step();
		Assert.False(qInput.GetKeyUp("Use"));
		Assert.Equal(0.5f, qInput.GetAxis("Zoom"));
		Assert.False(qInput.GetKey("Nope") || qInput.GetKeyDown("Nope") || qInput.GetKeyUp("Nope"));
		Assert.Equal(0f, qInput.GetAxis("Nope"));
	}

	[Fact]
	public void SettingsMirrorKeyboard()
	{
		qInputSettings.SetKey("Crouch", KeyCode.C);
		Input.SetKey(KeyCode.C, true);
		Input.SetKey(KeyCode.Space, true);
		Input.SetAxis("Vertical", 0.7f);
		Host.Step();
		Host.Step();
		Assert.True(qInput.GetKeyDown("Crouch") && qInput.GetKey("Jump"));
		Assert.Equal(0.7f, qInput.GetAxis("Vertical"));
		Input.SetKey(KeyCode.C, false);
		Host.Step();
		Assert.True(qInput.GetKeyUp("Crouch"));
		Assert.False(qInput.GetKey("Crouch"));
	}

	[Fact]
	public void AndroidIgnoresKeyboard()
	{
		Application.platform = RuntimePlatform.Android;
		qInputSettings.SetKey("Crouch", KeyCode.C);
		Input.SetKey(KeyCode.C, true);
		Input.SetKey(KeyCode.Space, true);
		Host.Run(0.1f);
		Assert.False(qInput.GetKey("Crouch") || qInput.GetKey("Jump"));
	}

	[Fact]
	public void ButtonHoldsKey()
	{
		GameObject go = new GameObject("Attack");
		UISprite sprite = go.AddComponent<UISprite>();
		qInputButton b = go.AddComponent<qInputButton>();
		b.nameButton = "Attack";
		b.isTweenScale = true;
		Host.Step();
		Host.Send(b, "OnPress", true);
		Host.Step();
		Assert.True(qInput.GetKeyDown("Attack"));
		Host.Run(0.2f);
		Assert.True(qInput.GetKey("Attack"));
		Assert.Equal(0.5f, sprite.alpha, 3);
		Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), go.transform.localScale);
		Host.Send(b, "OnPress", false);
		Host.Step();
		Assert.True(qInput.GetKeyUp("Attack"));
		Host.Run(0.2f);
		Assert.Equal(1f, sprite.alpha, 3);
		Assert.Equal(Vector3.one, go.transform.localScale);
		Host.Send(b, "OnPress", true);
		Host.Step();
		go.SetActive(false);
		Host.Step();
		Assert.True(qInput.GetKeyUp("Attack"));
	}

	[Fact]
	public void ButtonLoadsSavedLayout()
	{
		PlayerPrefsPlus.SetVector3("JumpPosition", new Vector3(5, 6, 0));
		GameObject go = new GameObject("Jump");
		go.SetActive(false);
		go.AddComponent<qInputButton>().nameButton = "Jump";
		go.SetActive(true);
		Host.Run(0.12f);
		Assert.Equal(new Vector3(5, 6, 0), go.transform.localPosition);
		PlayerPrefsPlus.SetVector3("JumpScale", new Vector3(2, 2, 1));
		DispatcherSystem.Dispatch("UpdateOptions");
		Host.Run(0.12f);
		Assert.Equal(new Vector3(2, 2, 1), go.transform.localScale);
	}

	qInputJoystick Joystick()
	{
		Camera cam = new GameObject("UICamera").AddComponent<Camera>();
		cam.orthographicSize = 1;
		qInputJoystick j = new GameObject("Joystick").AddComponent<qInputJoystick>();
		j.NGUICamera = cam;
		j.Joy = new GameObject("Joy");
		j.Stick = new GameObject("Stick");
		return j;
	}

	[Fact]
	public void JoystickTouchDrag()
	{
		Application.platform = RuntimePlatform.Android;
		qInputJoystick j = Joystick();
		Touch(0, 900, 100, TouchPhase.Began);
		Host.Step();
		Assert.False(j.Joy.activeSelf);
		Touch(1, 200, 100, TouchPhase.Began);
		Host.Step();
		Assert.True(j.Joy.activeSelf);
		// 54 px is 0.15 world units with this camera: half of MaxDistance 0.3.
		Touch(1, 254, 100, TouchPhase.Moved);
		Host.Step();
		Assert.Equal(0.5f, qInput.GetAxis("Horizontal"), 3);
		Assert.Equal(0f, qInput.GetAxis("Vertical"), 3);
		Touch(1, 200, 500, TouchPhase.Moved);
		Host.Step();
		Assert.Equal(1f, qInput.GetAxis("Vertical"), 3);
		Touch(1, 200, 500, TouchPhase.Ended);
		Host.Step();
		Assert.Equal(0f, qInput.GetAxis("Vertical"));
		Assert.False(j.Joy.activeSelf);
	}

	[Fact]
	public void JoystickMouseOnlyInEditor()
	{
		qInputJoystick player = Joystick();
		player.SimulateTouch = true;
		Host.Step();
		Assert.False(player.SimulateTouch);
		Application.platform = RuntimePlatform.WindowsEditor;
		qInputJoystick j = Joystick();
		j.SimulateTouch = true;
		Input.SetMouse(new Vector3(200, 100, 0), true);
		Host.Step();
		Input.SetMouse(new Vector3(254, 100, 0), true);
		Host.Step();
		Assert.Equal(0.5f, j.JoystickValue.x, 3);
		Input.SetMouse(new Vector3(254, 100, 0), false);
		Host.Step();
		Assert.Equal(Vector2.zero, j.JoystickValue);
	}

	[Fact]
	public void LookDrag()
	{
		Application.platform = RuntimePlatform.Android;
		qInputRotation r = new GameObject("Look").AddComponent<qInputRotation>();
		r.zoneSettings.height = 50;
		// Zone y counts from the top: this upper-right zone excludes a touch low on screen.
		Touch(0, 1000, 100, TouchPhase.Began);
		Host.Step();
		Touch(0, 1010, 100, TouchPhase.Moved, 10, 0);
		Host.Step();
		Assert.Equal(0f, qInput.GetAxis("Mouse X"));
		Touch(1, 1000, 600, TouchPhase.Began);
		Host.Step();
		Touch(1, 1010, 595, TouchPhase.Moved, 10, -5);
		Host.Step();
		Assert.Equal(0.32f, qInput.GetAxis("Mouse X"), 3);
		Assert.Equal(-0.16f, qInput.GetAxis("Mouse Y"), 3);
		Touch(1, 1010, 595, TouchPhase.Ended);
		Host.Step();
		Assert.Equal(0f, qInput.GetAxis("Mouse X"));
	}
}

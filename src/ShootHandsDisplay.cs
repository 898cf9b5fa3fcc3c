/*
 * Draws the pass and shoot hand sprites beside ball 0 and animates them along with the rack. Awake
 * records their resting positions, finds the camera and the hoop, reads two box-size config
 * options and subscribes to ok-to-shoot changes. Ball0Move, called from BallRackDisplay.Start,
 * builds the start points that the Animate methods jump to, so it must run first. Each frame in
 * tap-to-shoot mode, Update shows exactly one hand based on where the hoop falls on screen, and
 * outside that mode it hides both.
 */
using UnityEngine;

class ShootHandsDisplay : GPBehavior
{
	public UISprite passSprite;
	public UISprite shootSprite;
	public Camera gameCamera;
	public GameObject hoop;

	ShootingGame shootingGame;

	Vector3 passSpriteEnd;
	Vector3 shootSpriteEnd;

	Vector3 shootSpriteStart;
	Vector3 passSpriteStart;
	Vector3 shootSpriteSwapStart;
	Vector3 passSpriteSwapStart;

	Vector3 shootSpritePowerUpStart;
	Vector3 passSpritePowerUpStart;

	private ELMERIA.Config.FloatOption	shootVsPassBoxWidth;
	private ELMERIA.Config.FloatOption	shootVsPassBoxHeight;

	/// <summary>
	/// These placeholder colours are replaced in Awake.
	/// </summary>
	Color okToShootColor = Color.white;
	Color notOKToShootColor = Color.white;

	// Unity Lifecycle

	void Awake()
	{
		gameCamera = Broker.GameCamera.camera;
		hoop = GameObject.Find("HoopTarget");

		this.okToShootColor = new Color(0.8f, 0.9f, 0.8f, 0.8f);
		this.notOKToShootColor = new Color(0.9f, 0.1f, 0.1f, 0.3f);

		this.shootingGame = ShootingGame.Instance;

		this.passSpriteEnd = passSprite.transform.localPosition;
		this.shootSpriteEnd = shootSprite.transform.localPosition;

		ShootingGame.onOkToShootChange += OnOkToShootChange;

		this.shootVsPassBoxWidth = ELMERIA.Config.GetFloat("shootVsPassBoxWidth");
		this.shootVsPassBoxHeight = ELMERIA.Config.GetFloat("shootVsPassBoxHeight");
	}

	// Unity message instance

	void OnDestroy()
	{
		ShootingGame.onOkToShootChange -= OnOkToShootChange;
	}

	// Methods

	public void Show(bool show)
	{
		this.passSprite.gameObject.SetActiveRecursively(show);
		this.shootSprite.gameObject.SetActiveRecursively(show);
	}

	// Ball 0 animation

	public void Ball0Move(Vector3 ball0Move, Vector3 ball0SwapMove, Vector3 ball0PowerUpMove)
	{
		// Each start point is a resting position plus the matching offset from BallRackDisplay.
		this.shootSpriteStart = this.shootSpriteEnd + ball0Move;
		this.passSpriteStart = this.passSpriteEnd + ball0Move;
		this.shootSpriteSwapStart = this.shootSpriteEnd + ball0SwapMove;
		this.passSpriteSwapStart = this.passSpriteEnd + ball0SwapMove;
		this.shootSpritePowerUpStart = this.shootSpriteEnd + ball0PowerUpMove;
		this.passSpritePowerUpStart = this.passSpriteEnd + ball0PowerUpMove;
	}

	// Events

	void OnOkToShootChange (bool okToShoot)
	{
		// Becoming allowed fades the hands to the ok colour over 0.1 s; becoming disallowed
		// switches them to the faint red at once.
		if (okToShoot)
		{
			TweenColor.Begin(this.passSprite.gameObject, 0.1f, this.okToShootColor);
			TweenColor.Begin(this.shootSprite.gameObject, 0.1f, this.okToShootColor);
		}
		else
		{
			this.passSprite.color = this.notOKToShootColor;
			this.shootSprite.color = this.notOKToShootColor;
		}
	}

	void Update ()
	{
		if (this.shootingGame.tapToShootMode)
		{
			Vector3 outputVector = this.gameCamera.WorldToScreenPoint(this.hoop.transform.position);

			// These are the hoop's distances from the screen centre as fractions of the screen
			// size, ranging from 0 to 0.5 while on screen. For example, width 1000 with the hoop
			// at x 650 gives 0.15. Both distances must be under their config limits for inPassZone
			// to be true.
			float diffX = System.Math.Abs(outputVector.x - Screen.width * 0.5f) / Screen.width;
			float diffY = System.Math.Abs(outputVector.y - Screen.height * 0.5f) / Screen.height;

			bool inPassZone = diffX < (float) this.shootVsPassBoxWidth && diffY < (float) this.shootVsPassBoxHeight;

			// Inside the box the shoot sprite is shown; outside it, the pass sprite is shown.
			if (inPassZone)
			{
				this.passSprite.enabled = false;
				this.shootSprite.enabled = true;
			}
			else
			{
				this.passSprite.enabled = true;
				this.shootSprite.enabled = false;
			}
		}
		else
		{
			this.passSprite.enabled = false;
			this.shootSprite.enabled = false;
		}
	}

	public void AnimateHands()
	{
		// 0.2 s matches AnimateRack, so the hands move with ball 0. The swap and power-up variants
		// use 0.3 s to match their rack animations.
		float duration = 0.2f;

		passSprite.transform.localPosition = passSpriteStart;
		AnimateTo.Target(passSprite.gameObject,  passSpriteEnd, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		shootSprite.transform.localPosition = shootSpriteStart;
		AnimateTo.Target(shootSprite.gameObject,  shootSpriteEnd, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);
	}

	public void AnimateHandsSwap()
	{
		float duration = 0.3f;

		passSprite.transform.localPosition = passSpriteSwapStart;
		AnimateTo.Target(passSprite.gameObject,  passSpriteEnd, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		shootSprite.transform.localPosition = shootSpriteSwapStart;
		AnimateTo.Target(shootSprite.gameObject,  shootSpriteEnd, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);
	}

	public void AnimateHandsPowerUp()
	{
		float duration = 0.3f;

		passSprite.transform.localPosition = passSpritePowerUpStart;
		AnimateTo.Target(passSprite.gameObject,  passSpriteEnd, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		shootSprite.transform.localPosition = shootSpritePowerUpStart;
		AnimateTo.Target(shootSprite.gameObject,  shootSpriteEnd, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);
	}
}

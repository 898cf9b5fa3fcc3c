/*
 * Runs the spin-to-win prize wheel screen. Start fills each ball slice with a prize picked for the
 * current level, sizes the ball to the screen, and loads the player's won tokens into the counter.
 * A drag that spins the wheel past its threshold calls OnSpinTrigger, which brings up the tap
 * prompt; each later tap on a fast enough wheel spends one token on a random slice's prize. When
 * the tokens run out, the wheel slows, the prizes are written to the player's inventory, and
 * onFinished is raised.
 */
using System.Collections.Generic;

internal class SpinToWinScreen : GPBehavior {
   /// <summary>
   /// Static callback raised one second after the last token is spent, once prizes are saved to the
   /// player.
   /// </summary>
   public static System.Action onFinished = null;
   
   public SpinToWinLockerBay lockerBay;
   
   public UnityEngine.Transform ballParentTransform;
   public UnityEngine.Transform ballTransform;
   public UISprite[] ballSlices;
   public SpinToWinTapWheelTrigger tapWheelTrigger;
   public SpinToWinSpinWheelTrigger spinWheelTrigger;
   public SpinToWinWheelAnimation wheelAnimation;
   public UILabel spinTokensCounterLabel;
   public UnityEngine.GameObject blankPrizeIcon;
   public UnityEngine.GameObject tapIndicator;
   
   private PrizeSelector prizeSelector = new PrizeSelector();
   /// <summary>
   /// Prize for each slice, at the same index as in ballSlices.
   /// </summary>
   private SpinToWinPrize[] prizes;
   
   private int spinTokensLeft;
   
   private void Start() {
      // Initialize the PrizeSelector instance, reset the inventory, and calculate the radius and slice
      // positions of the ball based on the height of the screen.
      prizeSelector.Initialize();
      SpinToWinPrizeInventory.Reset();
      
      float virtualWidth = 1024f / UnityEngine.Screen.height * UnityEngine.Screen.width;
      // E.g. a virtual width of 1820.4 gives a radius of floor(885.2) = 885.
      float ballRadius = UnityEngine.Mathf.Floor(virtualWidth / 2f - 25f);
      
      ballParentTransform.localPosition = new UnityEngine.Vector3(0, 0, ballRadius + 10);
      ballTransform.localScale = new UnityEngine.Vector3(ballRadius, ballRadius, ballRadius);
      
      // Every slice gets this same position, the ball's near surface at z = -radius.
      UnityEngine.Vector3 ballPosition = new UnityEngine.Vector3(0, 0, -ballRadius);
      
      // Populate the slices assigning prizes as we go along.
      prizes = new SpinToWinPrize[ballSlices.Length];
      
      for (int i = 0; i < ballSlices.Length; ++i) {
         SpinToWinPrize slicePrize = (SpinToWinPrize)prizeSelector.Select(ShootingGame.Level);
         
         UISprite slice = ballSlices[i];
         slice.spriteName = "basketball_icon_" + slicePrize.Item.code_name;
         slice.MakePixelPerfect();

         slice.transform.localPosition = ballPosition;
         
         prizes[i] = slicePrize;
      }
      
      // Hook up the interaction triggers.
      tapWheelTrigger.onBallTap += OnBallTap;
      spinWheelTrigger.onTrigger += OnSpinTrigger;
      
      // Set the token counter.
      spinTokensLeft = Scorekeeper.score.spinTokensWon;
      spinTokensCounterLabel.text = spinTokensLeft.ToString();
      
      NGUITools.SetActive(tapIndicator, false);

      Dictionary<string, string> analyticsParameters = new Dictionary<string, string>();
      analyticsParameters.Add("tokens", spinTokensLeft.ToString());
      Analytics.TriggerEvent("SpinToWin Started", analyticsParameters, false);
   }
   
   private void OnIntroFinished() {
      // Start the wheel animation when the intro finishes.
      wheelAnimation.ResetAngles();
      wheelAnimation.enabled = true;
   }
   
   private void OnSpinTrigger() {
      animation.Play("outroSpinIndicator");
      Invoke("OnSpinIndicatorOutroFinished", 0.5f);
   }
   
   private void OnSpinIndicatorOutroFinished() {
      NGUITools.SetActive(tapIndicator, true);
      tapIndicator.animation.Play("intro");
      tapIndicator.animation.Play("pulseText", UnityEngine.AnimationPlayMode.Queue);
   }
   
   /// <summary>
   /// Taps only count while the wheel velocity is at least 600, the locker bay is idle, and tokens
   /// remain; each counted tap spends one token.
   /// </summary>
   public void OnBallTap() {
      // See if we should proceed with the selection (the rotation has slowed down sufficiently).
      if (wheelAnimation.velocity < 600 || lockerBay.busy || spinTokensLeft <= 0)
         return;
      
      // Pick the slice we'll land on.
      int selectedPrizeIndex = UnityEngine.Random.Range(0, ballSlices.Length);
      // The landed slice is random and independent of the wheel's angle; the int form of
      // Random.Range excludes the upper bound, so the index is always a valid slice.
      SpinToWinPrize selectedPrize = prizes[selectedPrizeIndex];
      
      string prizeCode = selectedPrize.Item.code_name;
      EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Won, prizeCode);
      
      // A blank prize only plays an animation; any other prize goes into the locker bay.
      if (prizeCode == "blank") {
         blankPrizeIcon.animation.Play("blankPrize");
      } else {
         lockerBay.AddPrize(selectedPrize);
      }
      
      // Update the token counter
      spinTokensLeft--;
      spinTokensCounterLabel.text = spinTokensLeft.ToString();
      // On the last token, the prompt fades out, the wheel eases toward 200, and the finish runs
      // one second later.
      if (spinTokensLeft == 0) {
         tapIndicator.animation.Play("outro", UnityEngine.AnimationPlayMode.Mix);
         wheelAnimation.targetVelocity = 200;
         Invoke("OnSpinToWinFinished", 1.0f);
      }
   }
   
   private void OnSpinToWinFinished() {
      SpinToWinPrizeInventory.UpdatePlayerInventory();
      
      if (onFinished != null) {
         onFinished();
      }
   }
}

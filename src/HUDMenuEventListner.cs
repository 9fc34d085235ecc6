/*
 * Drives the in-game HUD for a level: it turns button, steering-wheel or tilt input into throttle,
 * brake and steering values for the target vehicle, and it shows the speed, the RPM needle and the
 * countdown timer. Button handlers only set static flags and press timers. FixedUpdate reads those
 * flags every physics step and writes throttleInput, brakeInput and steerInput on the vehicle.
 * Pause, repair, revive and add-time flows each set Time.timeScale and switch the GameManager
 * state together. The sound manager's volume is halved in Start and doubled back in OnDestroy. Any
 * other change to that volume must undo itself in the same way.
 */
using UnityEngine;
using System.Collections;
using System;
using EVP;
using System.Collections.Generic;

public class HUDMenuEventListner : MonoBehaviour
{

    /// <summary>
    /// Three on-screen pointers, each with its own hide and set methods that work the same way.
    /// </summary>
    public GameObject OffscreenPointer;
    public GameObject OffscreenPointer1;
    public GameObject OffscreenPointer2;
    public static float SpeedMultiplier = 2.00f;
    GameObject car;
    public static string msg = string.Empty;
    public VehicleController target;
    public VehicleManager vm;
    DeviceOrientation orientation;
    public static bool isTutorialShown;
    public SteeringWheel steeringWheel;
    /// <summary>
    /// Static, so these flags survive scene reloads and are shared with any other code that reads
    /// them; Start clears them for a fresh level.
    /// </summary>
    public static bool isReverse, isAccel, isLeft, isRight, isBrakePressed, isReset;
    bool isTutorialPresent, isBackDrive, soundChanged;
    /// <summary>
    /// Input ramps: button steering and throttle grow by factor on each physics step instead of
    /// jumping straight to full input.
    /// </summary>
    public static float steerPressedTime, accelPressedTime, reversePressedTime, brakePressedTime;
    AudioSource soundManagerAudio;

    /// <summary>
    /// Step added per FixedUpdate while a button is held; at 0.025 a held steer button reaches 1
    /// after 40 steps.
    /// </summary>
    float factor = 0.025f;
    public float time;
    public UIWidget msgPanel, msgPanelAll;
    public UILabel packageNo;
    public UISprite healthSprite, rmpSprite;
    public UILabel timerLabel, speedLabel, gearLabel, rpmLabel, camH, camD;

    public GameObject leftSteerBtn, rightSteerBtn, btnFwdDrive, btnRwdDrive;
    public GameObject TutorialContainer, RepairContainer;
    private UILabel currentTutorialLabel;
    public UILabel[] TutorialLabels;
    public Transform speedNeedle, rpmNeedle;
    /// <summary>
    /// -1 means no camera preset chosen yet; onClickCameraButton increments it before use, so -1
    /// selects preset 0.
    /// </summary>
    public static int cameraPosition = -1;

    Color colorr;
    int currentTutorialLabelNo = 1;
    public GameObject ShowTutorialButtons, CloseTutorialButton;

    public void NoOffscreen()
    {
        if (OffscreenPointer && OffscreenPointer.activeInHierarchy) { OffscreenPointer.SetActive(false); }
    }
    public void NoOffscreen1()
    {
        if (OffscreenPointer1 && OffscreenPointer1.activeInHierarchy) { OffscreenPointer1.SetActive(false); }
    }

    public void NoOffscreen2()
    {
        if (OffscreenPointer2 && OffscreenPointer2.activeInHierarchy) { OffscreenPointer2.SetActive(false); }
    }

    /// <summary>
    /// Shows pointer 0 at a local UI position, rotated about z by angle, with the given alpha; the
    /// z position is kept as it is.
    /// </summary>
    public void setOffscreen(Vector2 OffPos, float angle, float alpha)
    {
        if (OffscreenPointer)
        {
            if (!OffscreenPointer.activeInHierarchy) { OffscreenPointer.SetActive(true); }
            OffscreenPointer.transform.localPosition = new Vector3(OffPos.x, OffPos.y, OffscreenPointer.transform.localPosition.z);
            OffscreenPointer.transform.localEulerAngles = new Vector3(0, 0, angle);
            OffscreenPointer.GetComponent<UITexture>().color = new Color(255, 255, 255, alpha);
        }
    }

    public void setOffscreen1(Vector2 OffPos, float angle, float alpha)
    {
        if (OffscreenPointer1)
        {
            if (!OffscreenPointer1.activeInHierarchy) { OffscreenPointer1.SetActive(true); }
            OffscreenPointer1.transform.localPosition = new Vector3(OffPos.x, OffPos.y, OffscreenPointer1.transform.localPosition.z);
            OffscreenPointer1.transform.localEulerAngles = new Vector3(0, 0, angle);
            OffscreenPointer1.GetComponent<UITexture>().color = new Color(255, 255, 255, alpha);
        }
    }

    public void setOffscreen2(Vector2 OffPos, float angle, float alpha)
    {
        if (OffscreenPointer2)
        {
            if (!OffscreenPointer2.activeInHierarchy) { OffscreenPointer2.SetActive(true); }
            OffscreenPointer2.transform.localPosition = new Vector3(OffPos.x, OffPos.y, OffscreenPointer2.transform.localPosition.z);
            OffscreenPointer2.transform.localEulerAngles = new Vector3(0, 0, angle);
            OffscreenPointer2.GetComponent<UITexture>().color = new Color(255, 255, 255, alpha);
        }
    }

    /// <summary>
    /// Re-applies the control layout each time the HUD is enabled and unmutes the vehicle, so a
    /// control mode changed in a menu takes effect on return.
    /// </summary>
    public void OnEnable()
    {
        changecontrols();
        if (target)
        {
            target.GetComponent<VehicleAudio>().MuteSound(false);
        }
    }

    public void OnDisable()
    {
        changecontrols();
        if (target)
        {
            target.GetComponent<VehicleAudio>().MuteSound(true);
        }
    }


    // Use this for initialization
    void Start()
    {
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "LevelStart", "Episode" + UserPrefs.currentEpisode, "Level" + UserPrefs.currentLevel, 0);
        orientation = Input.deviceOrientation;
        isBrakePressed = false;
        isReverse = false;
        isAccel = false;
        isLeft = false;
        isRight = false;
        steerPressedTime = 0;
        accelPressedTime = 0;
        brakePressedTime = 0;
        isReset = false;
        healthSprite.fillAmount = 1;
        // Level numbers start at 1, so level 1 reads index 0 of the time table.
        time = Constants.timePerLevel[UserPrefs.currentLevel - 1];
        UserPrefs.levelTime = 0;
        cameraPosition = 0;
        soundManagerAudio = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        // Halved while the level runs; OnDestroy doubles it back.
        soundManagerAudio.volume /= 2;
        SingeltonBase<SubMenusManager>.Instance.SetHud(this.gameObject);
        changecontrols();
        // Start sets cameraPosition to 0, then the coroutine resets it to -1 after 2 seconds so
        // that the click applies preset 0.
        StartCoroutine(initializeCamera());
    }

    IEnumerator initializeCamera()
    {
        yield return new WaitForSeconds(2f);
        // onClickCameraButton returns early unless the game is in GAMEPLAY, in which case
        // cameraPosition stays at -1 until the next click.
        cameraPosition = -1;
        onClickCameraButton();
    }

    void OnDestroy()
    {
        if (soundManagerAudio)
            soundManagerAudio.volume *= 2;
    }

    void FixedUpdate()
    {
        if (target == null)
            return;

        // Once time runs out, LevelFailed is called on every physics step for as long as
        // isLevelFinished stays false.
        if (time <= 0 && !WheelControllerGenericNew.isLevelFinished)
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("TimeOver:Level" + UserPrefs.currentLevel);
            vm.LevelFailed();
        }
        else
        {
            // The clock is frozen while a tutorial is open, so reading it does not use up level
            // time.
            if (!WheelControllerGenericNew.isLevelFinished && !isTutorialPresent)
            {
                time -= Time.deltaTime;
                UserPrefs.levelTime += Time.deltaTime;
            }

            if (time >= 0)
                timerLabel.text = string.Format("{0:0} : {1:00}", Mathf.Floor(time / 60), Mathf.Floor(time % 60));
        }
        #region Steering Wheel

        // accelerometerFactor selects the control mode: 0 is the on-screen wheel, 1 is device tilt
        // and 2 is left/right buttons, matching the widgets that changecontrols shows.
        if (UserPrefs.accelerometerFactor == 2)
        {
            if (isLeft) { steerPressedTime -= factor; }
            else if (isRight) { steerPressedTime += factor; }
        }
        if (UserPrefs.accelerometerFactor == 0)
        {
            steerPressedTime = steeringWheel.GetInput();
        }
        if (UserPrefs.accelerometerFactor == 1)
        {
            // Dead zone: tilt with |x| up to 0.2 gives no steering; e.g. x = 0.3 gives steer 0.45,
            // and x above about 0.67 gives a value over 1.
            if (Input.acceleration.x * 2 < -0.4f || Input.acceleration.x * 2 > 0.4f)
            {
                steerPressedTime = Input.acceleration.x * 1.5f;
            }
            else
            {
                steerPressedTime = 0;
            }
        }
        #endregion

        #region Acceleration
        // Forward takes priority over reverse. While the car is still rolling backward faster than
        // 1, forward input brakes instead of applying throttle.
        if (isAccel)
        {
            accelPressedTime += factor;
            reversePressedTime = 0;
            if (target.speed < -1)
            {
                target.brakeInput = 1;
            }
            else
            {
                target.brakeInput = 0;
                // Throttle ramps with hold time, e.g. 0.5 after 20 steps; this code does not cap
                // it at 1.
                target.throttleInput = accelPressedTime;
            }
        }
        else if (isReverse)
        {
            // Reverse throttle ramps the same way but is negative; if the car is still moving
            // forward faster than 1, the input brakes instead.
            reversePressedTime += factor;
            accelPressedTime = 0;
            if (target.speed > 1)
            {
                target.brakeInput = 1;
            }
            else
            {
                target.brakeInput = 0;
                target.throttleInput = -reversePressedTime;
            }
        }
        else
        {
            accelPressedTime = 0;
            reversePressedTime = 0;
            target.throttleInput = 0;
            target.brakeInput = 0;
        }
        // Checked after the throttle logic, so a held brake overrides it: the ramps reset and the
        // brake is full.
        if (isBrakePressed)
        {
            accelPressedTime = 0;
            reversePressedTime = 0;
            target.brakeInput = 1;
        }
        #endregion

        // Values outside -1..1 are not applied, so the vehicle keeps its last in-range steer value
        // when a ramp or tilt goes past the limit.
        if (steerPressedTime >= -1 && steerPressedTime <= 1)
        {
            target.steerInput = steerPressedTime;
        }

    }

    void LateUpdate()
    {
        if (target == null)
            return;

        // The label shows absolute speed times SpeedMultiplier, e.g. speed -10 shows 20.
        if (target.speed > 0)
        {
            speedLabel.text = ((int)(target.speed * SpeedMultiplier)).ToString();
        }
        else
        {
            speedLabel.text = ((int)(target.speed * -SpeedMultiplier)).ToString();
        }
        // Both branches give a negative z angle of twice the absolute speed, so the needle turns
        // the same way forward and in reverse; e.g. speed -10 gives -20 degrees.
        if (target.speed >= 0)
        {
            speedNeedle.localEulerAngles = new Vector3(speedNeedle.localEulerAngles.x, speedNeedle.localEulerAngles.y, -(target.speed * 2));
        }
        else
        {
            speedNeedle.localEulerAngles = new Vector3(speedNeedle.localEulerAngles.x, speedNeedle.localEulerAngles.y, +(target.speed * 2));
        }
        // RPM is scaled down by 35 for the needle angle, e.g. 3500 rpm turns it -100 degrees.
        rpmNeedle.localEulerAngles = new Vector3(rpmNeedle.localEulerAngles.x, rpmNeedle.localEulerAngles.y, -(target.GetComponent<VehicleAudio>().simulatedEngineRpm / 35));

        camD.text = EVP.CameraSmoothFollow.DistAdder.ToString();
        camH.text = EVP.CameraSmoothFollow.HeightAdder.ToString();

    }


    public void onClickHorn()
    {
        SingeltonBase<SoundManager>.Instance.CarHorn();
    }

    public void onClickPauseButton()
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        if (target)
        {
            target.GetComponent<VehicleAudio>().MuteSound(true);
        }
        vm.MuteRainSound(true);
        // The game freezes here; the state change to PAUSED lets the pause menu take over, and
        // resuming must set timeScale back.
        Time.timeScale = 0;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.PAUSED);
    }

    public void onClickCameraButton()
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        // Cycles 0, 1, 2, 0, each setting offsets from the follow camera's base distance and
        // height.
        cameraPosition += 1;
        if (cameraPosition > 2)
        {
            cameraPosition = 0;
        }
        switch (cameraPosition)
        {
            case 0:
                EVP.CameraSmoothFollow.DistAdder = 0;
                EVP.CameraSmoothFollow.HeightAdder = -1;
                break;

            case 1:
                EVP.CameraSmoothFollow.DistAdder = -2.5f;
                EVP.CameraSmoothFollow.HeightAdder = 0;
                break;
            case 2:
                EVP.CameraSmoothFollow.DistAdder = -10.3f;
                EVP.CameraSmoothFollow.HeightAdder = 4.7f;
                break;

            default:
                return;
        }
    }

    #region buttons
    public void onPressAccelerateForward(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        // When drive is switched to reverse with isBackDrive, the forward button drives backward
        // instead.
        if (!isBackDrive)
        {
            isAccel = true;
        }
        else
            isReverse = true;

        if (!soundChanged)
        {
            // Cuts the volume to a quarter while accelerating; release multiplies it by 4, e.g.
            // 0.5 goes to 0.125 and back to 0.5. soundChanged keeps the cut from being applied
            // twice.
            soundManagerAudio.volume -= soundManagerAudio.volume * 0.75f;
            soundChanged = true;
        }
    }

    public void onReleaseAccelerateForward()
    {
        if (soundChanged)
        {
            soundManagerAudio.volume *= 4;
            soundChanged = false;
        }
        // Both flags are cleared because the press may have set either one, depending on
        // isBackDrive.
        isAccel = false;
        isReverse = false;
        accelPressedTime = 0;
    }

    public void onPressAccelerateBackward(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        isReverse = true;
        // Clearing the forward ramp means a later forward press starts from zero throttle.
        accelPressedTime = 0;
    }

    public void onReleaseAccelerateBackward()
    {
        isReverse = false;
    }

    public void onPressBrake(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        isBrakePressed = true;
        accelPressedTime = 0;
    }

    public void onReleaseBrake()
    {
        isBrakePressed = false;
    }

    public void onClickFwdDrive()
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        // The forward-drive button switches the car into reverse and shows the other button;
        // onClickRwdDrive undoes this.
        isBackDrive = true;
        btnFwdDrive.SetActive(false);
        btnRwdDrive.SetActive(true);
    }

    public void onClickRwdDrive()
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        isBackDrive = false;
        btnFwdDrive.SetActive(true);
        btnRwdDrive.SetActive(false);
    }
    public void onPressTurnLeft(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        isLeft = true;
    }

    public void onReleaseTurnLeft()
    {
        // Resets the ramp so that the next press starts steering from centre.
        steerPressedTime = 0;
        isLeft = false;
    }
    public void onPressTurnRight(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        isRight = true;
    }

    public void onReleaseTurnRight()
    {
        steerPressedTime = 0;
        isRight = false;
    }
    #endregion

    public void onPressRespawn(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        target.gameObject.GetComponent<WheelControllerGenericNew>().Respawn(true);
    }

    public void onPressRepair(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY) { return; }
        // Pauses the game and mutes all audio, if sound is on, while the repair offer is shown.
        Time.timeScale = 0;
        if (UserPrefs.isSound)
            AudioListener.volume = 0f;
        RepairContainer.SetActive(true);
    }

    public void OnClickRepairYes()
    {
        // timeScale stays 0 while the ad plays; RepairCar or HandleNoVideoAvailable sets it back
        // to 1 and closes the container.
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.REPAIRONVIDEO);
        UnityAdsHelper.isRewardedAd = true;
        UnityAdsHelper.ShowAd("rewardedVideo");
        if (UserPrefs.isSound)
            AudioListener.volume = 1f;
    }

    public void OnClickRepairNo()
    {
        if (UserPrefs.isSound)
            AudioListener.volume = 1f;
        Time.timeScale = 1;
        RepairContainer.SetActive(false);
    }

    public void RepairCar()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
        RepairContainer.SetActive(false);
        Time.timeScale = 1;
        vm.RepairCar();
    }

    public void AddTime()
    {
        // Adds half the level's full time, e.g. 60 for a 120-second level. Clearing
        // isLevelFinished lets the timer count down again.
        time += Constants.timePerLevel[UserPrefs.currentLevel - 1] / 2;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
        GetComponent<UIPanel>().alpha = 1;
        WheelControllerGenericNew.isLevelFinished = false;
        Time.timeScale = 1;
        vm.ReviveCar(false);
    }

    public void ReviveCar()
    {
        // Same time bonus as AddTime, but it also closes the repair container and passes true to
        // ReviveCar.
        time += Constants.timePerLevel[UserPrefs.currentLevel - 1] / 2;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
        GetComponent<UIPanel>().alpha = 1;
        RepairContainer.SetActive(false);
        Time.timeScale = 1;
        vm.ReviveCar(true);
    }

    public void HandleNoVideoAvailable()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
        Time.timeScale = 1;
        RepairContainer.SetActive(false);
    }

    public void OnClickSkipTutorial()
    {
        TutorialContainer.gameObject.SetActive(false);
        UserPrefs.isTutorialShown = true;
        isTutorialPresent = false;
        vm.ReduceEnemySpeedForTutorial(false);
    }

    public void OnClickNextTutorial()
    {
        // currentTutorialLabelNo is one ahead of the visible label. With 3 labels: the first Next
        // shows label 1, the second swaps in the close button and shows label 2, and the third
        // closes the tutorial.
        if (currentTutorialLabelNo + 1 == TutorialLabels.Length)
        {
            ShowTutorialButtons.SetActive(false);
            CloseTutorialButton.SetActive(true);
        }
        if (currentTutorialLabelNo >= TutorialLabels.Length)
        {
            TutorialContainer.gameObject.SetActive(false);
            isTutorialPresent = false;
            UserPrefs.isTutorialShown = true;
            vm.ReduceEnemySpeedForTutorial(false);
        }
        else
        {
            // Hides the current label before showing the next, so only one is visible at a time.
            if (TutorialLabels[currentTutorialLabelNo - 1].gameObject)
                TutorialLabels[currentTutorialLabelNo - 1].gameObject.SetActive(false);
            TutorialLabels[currentTutorialLabelNo].gameObject.SetActive(true);
            currentTutorialLabelNo++;
        }
    }

    public void ChangeVehicle()
    {
        vm.SelectNextVehicle();
    }
    public void changecontrols()
    {
        // The branches return after setting all three widgets. Any exception, such as from an
        // unassigned reference, is swallowed, and the remaining toggles in that branch are not
        // applied.
        try
        {
            if (UserPrefs.accelerometerFactor == 0)
            {
                leftSteerBtn.SetActive(false);
                rightSteerBtn.SetActive(false);
                steeringWheel.gameObject.SetActive(true);
                return;
            }
            else if (UserPrefs.accelerometerFactor == 1)
            {
                leftSteerBtn.SetActive(false);
                rightSteerBtn.SetActive(false);
                steeringWheel.gameObject.SetActive(false);
                return;
            }
            else if (UserPrefs.accelerometerFactor == 2)
            {
                leftSteerBtn.SetActive(true);
                rightSteerBtn.SetActive(true);
                steeringWheel.gameObject.SetActive(false);
                return;
            }
        }
        catch (System.Exception)
        {

        }
    }

    public void ShowHiddenPackagePickedMsg()
    {
        // Shows progress as picked/total, e.g. "3/10".
        packageNo.text = UserPrefs.PackagesPicked + "/" + UserPrefs.hiddenPackagesPicked.Length;
        msgPanel.gameObject.SetActive(true);
    }

    public void DisableMsgPopup()
    {
        msgPanel.gameObject.SetActive(false);
        // Rewinds and re-enables every position tween on the panel, so the slide-in plays again
        // the next time the message is shown.
        TweenPosition[] allTweens = msgPanel.gameObject.GetComponents<TweenPosition>();
        foreach (TweenPosition x in allTweens)
        {
            x.ResetToBeginning();
            x.enabled = true;
        }
    }

    public void LevelStartAnimationFinished()
    {
        GetComponent<UIPanel>().alpha = 1f;
        // Opening the tutorial sets isTutorialPresent, which stops the level timer, and slows
        // enemies until the tutorial is closed or skipped.
        if (!UserPrefs.isTutorialShown)
        {
            isTutorialPresent = true;
            TutorialContainer.gameObject.SetActive(true);
            vm.ReduceEnemySpeedForTutorial(true);
        }
    }

    public void ShowAllPackagePickedMsg()
    {
        msgPanelAll.gameObject.SetActive(true);
    }

    public void DisableAllPackagePickedMsg()
    {
        msgPanelAll.gameObject.SetActive(false);
    }

    public void OnParkingComplete()
    {
        target.gameObject.GetComponent<WheelControllerGenericNew>().levelCompleted(0.3f);
    }

    /// <summary>
    /// These four buttons nudge the camera offsets by 0.3 from whichever preset is active;
    /// LateUpdate shows the current values in camD and camH.
    /// </summary>
    public void OnClickIncreaseCamDistance()
    {
        EVP.CameraSmoothFollow.DistAdder += 0.3f;
    }

    public void OnClickIncreaseCamHeight()
    {
        EVP.CameraSmoothFollow.HeightAdder += 0.3f;
    }

    public void OnClickDecreaseCamDistance()
    {
        EVP.CameraSmoothFollow.DistAdder -= 0.3f;
    }

    public void OnClickDeccreaseCamHeight()
    {
        EVP.CameraSmoothFollow.HeightAdder -= 0.3f;
    }
}

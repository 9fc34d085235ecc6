/*
 * Drives the level HUD through whole scenes and checks its timer, controls, camera, pause, repair,
 * tutorial and finish behavior from outside. Each test first calls StartLevel, which sets the
 * level in UserPrefs, loads the scene and runs one frame, so every timing counts that frame too.
 * One frame is 0.02 seconds: 51 frames take 1.02 seconds off the 90 that level 1 starts with.
 * Small helpers read the music source, the HUD panel alpha and the camera offsets so that
 * assertions can compare whole tuples at once.
 */
using System;
using EVP;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static GameManager.GameState;

public class LevelTests : SceneTest
{
    /// <summary>
    /// StartLevel sets both of these fresh; car is the vehicle the HUD targets when the level
    /// starts.
    /// </summary>
    HUDMenuEventListner hud;
    VehicleController car;

    /// <summary>
    /// The level is set before loading because the scene reads it on load, and the single frame
    /// lets startup code run before any assertion.
    /// </summary>
    void StartLevel(int level = 1)
    {
        UserPrefs.currentLevel = level;
        hud = Scenes.Level();
        car = hud.target;
        Engine.Frames(1);
    }

    static AudioSource Music() { return GameObject.Find("SoundManager").GetComponent<AudioSource>(); }

    float Alpha() { return hud.GetComponent<UIPanel>().alpha; }

    /// <summary>
    /// Height is rounded to four places because repeated 0.3 steps leave float drift, so that -1 -
    /// 0.3 compares equal to -1.3.
    /// </summary>
    static (float, float) Camera() { return (CameraSmoothFollow.DistAdder, MathF.Round(CameraSmoothFollow.HeightAdder, 4)); }

    [Fact]
    public void LevelStartLogsSetsTimeHalvesMusicAndPlacesCamera()
    {
        // Set away from the default so the test can see the moment the start view overwrites it.
        CameraSmoothFollow.DistAdder = 5;
        StartLevel(13);
        Assert.Contains("progression Start LevelStart:Episode1:Level13", Log);
        // Level 13 reads index 12 of the table, less the 0.02 seconds used by the first frame.
        Assert.Equal(Constants.timePerLevel[12] - 0.02f, hud.time, 3);
        AudioSource music = Music();
        Assert.Equal(0.5f, music.volume);
        Assert.Same(hud, SingeltonBase<SubMenusManager>.Instance.hud);
        // 98 more frames make 99 in all and the offset is still untouched; the 100th frame, two
        // seconds in, places the camera at the start view.
        Engine.Frames(98);
        Assert.Equal(5, CameraSmoothFollow.DistAdder);
        Engine.Frames(1);
        Assert.Equal((0f, -1f), Camera());
        // Leaving the scene must bring the music back to full volume.
        Engine.NewScene();
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void CountdownShowsWholeSecondsThenFailsOnceAndAddTimeResumes()
    {
        StartLevel();
        Engine.Frames(50);
        Assert.Equal(90 - 1.02f, hud.time, 3);
        // 125.5 less one 0.02 step is 125.48, shown as 2 minutes and 5 seconds, with seconds
        // padded to two digits and fractions dropped.
        hud.time = 125.5f;
        Engine.Frames(1);
        Assert.Equal("2 : 05", hud.timerLabel.text);
        // 59.70 shows as 59 seconds; it is not rounded up to a minute.
        hud.time = 59.72f;
        Engine.Frames(1);
        Assert.Equal("0 : 59", hud.timerLabel.text);

        // The timer crosses zero within three frames, which fails the level, stops time and hides
        // the HUD.
        hud.time = 0.01f;
        Engine.Frames(3);
        Assert.Equal((LEVELFAILED, 0f, 0f), (State(), Time.timeScale, Alpha()));
        // Restarting time and running more frames checks that the timeout and fail events are each
        // logged once.
        Time.timeScale = 1;
        Engine.Frames(3);
        Assert.Equal((1, 1), (Count(Log, "TimeOver:Level1"), Count(Log, "progression Fail")));

        // AddTime resumes play with about 45 seconds, and the clock then counts down again.
        hud.AddTime();
        Assert.Equal((GAMEPLAY, 1f, 1f), (State(), Time.timeScale, Alpha()));
        float time = hud.time;
        Assert.InRange(time, 44, 45);
        Engine.Frames(1);
        Assert.True(hud.time < time);
    }

    [Fact]
    public void SteeringByButtonsTiltAndWheel()
    {
        StartLevel();
        Assert.True(hud.leftSteerBtn.activeSelf && !hud.steeringWheel.gameObject.activeSelf);
        // Steering ramps rather than jumping and takes 40 frames to reach full left.
        hud.onPressTurnLeft(true);
        Engine.Frames(40);
        Assert.Equal(-1, car.steerInput, 4);
        hud.onReleaseTurnLeft();
        Engine.Frames(1);
        Assert.Equal(0, car.steerInput);

        // With factor 1, a tilt of 0.2 gives no steering, while a tilt of -0.5 gives -0.75.
        UserPrefs.accelerometerFactor = 1;
        Input.acceleration = new Vector3(0.2f, 0, 0);
        Engine.Frames(1);
        Assert.Equal(0, car.steerInput);
        Input.acceleration = new Vector3(-0.5f, 0, 0);
        Engine.Frames(1);
        Assert.Equal(-0.75f, car.steerInput, 4);

        // Factor 0 keeps tilt from feeding the steering once the wheel is shown.
        UserPrefs.accelerometerFactor = 0;
        hud.changecontrols();
        Assert.True(!hud.leftSteerBtn.activeSelf && hud.steeringWheel.gameObject.activeSelf);
        hud.steeringWheel.gameObject.SendMessage("OnPress", true);
        // A 90 unit drag turns the wheel to half steer, and releasing it returns it to center.
        hud.steeringWheel.gameObject.SendMessage("OnDrag", new Vector2(90, 0));
        Engine.Frames(1);
        Assert.Equal(0.5f, car.steerInput);
        hud.steeringWheel.gameObject.SendMessage("OnPress", false);
        Engine.Frames(1);
        Assert.Equal(0, car.steerInput);
    }

    [Fact]
    public void PedalsRampBrakeAndFollowTheGear()
    {
        StartLevel();
        hud.onPressAccelerateForward(true);
        // Two frames ramp the throttle to 0.05, and while accelerating the music drops to a
        // quarter of its halved level.
        Engine.Frames(2);
        Assert.Equal((0.05f, 0.125f), (car.throttleInput, Music().volume));
        // Pressing forward while rolling backward brakes fully instead of adding throttle.
        car.speed = -5;
        Engine.Frames(1);
        Assert.Equal(1, car.brakeInput);
        hud.onReleaseAccelerateForward();
        Assert.Equal(0.5f, Music().volume);

        hud.onPressAccelerateBackward(true);
        car.speed = 5;
        Engine.Frames(1);
        Assert.Equal(1, car.brakeInput);
        // At standstill the backward pedal stops braking and ramps negative throttle, which again
        // reaches 0.05 after two frames.
        car.speed = 0;
        Engine.Frames(1);
        Assert.Equal((0f, -0.05f), (car.brakeInput, car.throttleInput));
        hud.onPressBrake(true);
        Engine.Frames(1);
        Assert.Equal(1, car.brakeInput);
        hud.onReleaseBrake();
        hud.onReleaseAccelerateBackward();

        // After switching to reverse, the forward pedal gives negative throttle and the drive
        // button flips to show the other choice.
        hud.onClickFwdDrive();
        hud.onPressAccelerateForward(true);
        Engine.Frames(1);
        Assert.True(car.throttleInput < 0 && hud.btnRwdDrive.activeSelf && !hud.btnFwdDrive.activeSelf);
        hud.onClickRwdDrive();
        Assert.True(hud.btnFwdDrive.activeSelf && !hud.btnRwdDrive.activeSelf);
    }

    [Fact]
    public void ReadoutsShowAbsoluteSpeedRevsAndCamera()
    {
        StartLevel();
        // Both signs must read the same because the readout uses absolute speed: 10.6 shows as 21
        // and turns the needle to -21.2 degrees.
        foreach (float speed in new[] { -10.6f, 10.6f })
        {
            car.speed = speed;
            Engine.Frames(1);
            Assert.Equal("21", hud.speedLabel.text);
            Assert.Equal(-21.2f, hud.speedNeedle.localEulerAngles.z, 3);
        }
        // The rev needle turns by minus the engine revs divided by 35.
        Assert.Equal(-car.GetComponent<VehicleAudio>().simulatedEngineRpm / 35, hud.rpmNeedle.localEulerAngles.z, 3);
        CameraSmoothFollow.DistAdder = 1.5f;
        CameraSmoothFollow.HeightAdder = -2;
        Engine.Frames(1);
        Assert.Equal(("1.5", "-2"), (hud.camD.text, hud.camH.text));
        // A frame with no target must run without throwing.
        hud.target = null;
        Engine.Frames(1);
    }

    [Fact]
    public void HornPlaysOnlyWithSoundOn()
    {
        StartLevel();
        hud.onClickHorn();
        // The second press, made with sound off, must not play.
        UserPrefs.isSound = false;
        hud.onClickHorn();
        Assert.Equal(1, Count(Log, "played horn"));
    }

    [Fact]
    public void PauseMutesAndStopsThenOtherButtonsDoNothing()
    {
        StartLevel();
        hud.onClickPauseButton();
        Assert.True(car.GetComponent<AudioSource>().mute && hud.vm.rainSound.mute);
        Assert.Equal((0f, PAUSED), (Time.timeScale, State()));

        // The car is moved off the origin so that a respawn, which should be ignored here, would
        // show up.
        car.transform.localPosition = new Vector3(3, 0, 3);
        hud.onClickCameraButton();
        hud.onPressAccelerateForward(true);
        hud.onPressTurnLeft(true);
        hud.onClickFwdDrive();
        hud.onPressRespawn(true);
        hud.onPressRepair(true);
        // While paused, the camera, pedal, steering, drive, respawn and repair buttons all leave
        // their state as it was.
        Assert.Equal(0, HUDMenuEventListner.cameraPosition);
        Assert.False(HUDMenuEventListner.isAccel || HUDMenuEventListner.isLeft || hud.RepairContainer.activeSelf);
        Assert.True(hud.btnFwdDrive.activeSelf);
        Assert.Equal(3, car.transform.localPosition.x);
    }

    [Fact]
    public void CameraButtonCyclesViewsAndAdjustButtonsMoveIt()
    {
        StartLevel();
        // Three clicks step through the two other views and then back to the start view (0, -1).
        foreach (var view in new[] { (-2.5f, 0f), (-10.3f, 4.7f), (0f, -1f) })
        {
            hud.onClickCameraButton();
            Assert.Equal(view, Camera());
        }
        // Each adjust button moves its offset by 0.3, and the opposite pair cancels out.
        hud.OnClickIncreaseCamDistance();
        hud.OnClickDeccreaseCamHeight();
        Assert.Equal((0.3f, -1.3f), Camera());
        hud.OnClickDecreaseCamDistance();
        hud.OnClickIncreaseCamHeight();
        Assert.Equal((0f, -1f), Camera());
    }

    [Fact]
    public void RepairOfferWithVideoWithoutVideoAndRefused()
    {
        StartLevel();
        hud.healthSprite.fillAmount = 0.4f;
        // The repair offer freezes time and mutes all audio while it is open.
        hud.onPressRepair(true);
        Assert.Equal((0f, 0f, true), (Time.timeScale, AudioListener.volume, hud.RepairContainer.activeSelf));
        // With a video ready, yes shows a rewarded video, restores full health and resumes play.
        hud.OnClickRepairYes();
        Assert.Contains("Advertisement shown rewardedVideo", Log);
        Assert.Equal((1f, GAMEPLAY, false, 1f), (hud.healthSprite.fillAmount, State(), hud.RepairContainer.activeSelf, Time.timeScale));

        hud.healthSprite.fillAmount = 0.4f;
        // Without a video, yes still closes the offer and resumes play but leaves health
        // unchanged.
        Advertisement.videoReady = false;
        hud.onPressRepair(true);
        hud.OnClickRepairYes();
        Assert.Equal((0.4f, GAMEPLAY, false, 1f), (hud.healthSprite.fillAmount, State(), hud.RepairContainer.activeSelf, Time.timeScale));

        hud.onPressRepair(true);
        // No closes the offer and restores both time and volume.
        hud.OnClickRepairNo();
        Assert.Equal((false, 1f, 1f), (hud.RepairContainer.activeSelf, Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void ReviveAfterFailingAddsTimeAndRepairs()
    {
        StartLevel();
        hud.healthSprite.fillAmount = 0.2f;
        // A zero clock fails the level on the next frame, which sets up the revive.
        hud.time = 0;
        Engine.Frames(1);
        hud.RepairContainer.SetActive(true);
        // Reviving sets the clock to exactly 45 seconds, refills health, shows the HUD, resumes
        // play and clears the finished flag.
        hud.ReviveCar();
        Assert.Equal((45f, 1f, 1f, 1f), (hud.time, Alpha(), Time.timeScale, hud.healthSprite.fillAmount));
        Assert.Equal((false, GAMEPLAY, false), (hud.RepairContainer.activeSelf, State(), WheelControllerGenericNew.isLevelFinished));
    }

    [Fact]
    public void TutorialStopsTheClockStepsThroughAndCloses()
    {
        UserPrefs.isTutorialShown = false;
        StartLevel();
        VehicleController traffic = hud.vm.trafficCars[0];
        // Calling this directly skips the start animation, so the tutorial opens.
        hud.LevelStartAnimationFinished();
        // Traffic is held at 15 while the tutorial shows and goes back to 30 once it closes.
        Assert.Equal((1f, true, 15f), (Alpha(), hud.TutorialContainer.activeSelf, traffic.maxSpeedForward));
        float time = hud.time;
        // The clock stays frozen while the tutorial is open.
        Engine.Frames(5);
        Assert.Equal(time, hud.time);

        // Each next shows only the following one of the three labels; on the last, the close
        // button replaces the step buttons, and one more next closes the tutorial.
        hud.OnClickNextTutorial();
        Assert.True(hud.TutorialLabels[1].gameObject.activeSelf && !hud.TutorialLabels[0].gameObject.activeSelf);
        hud.OnClickNextTutorial();
        Assert.True(hud.TutorialLabels[2].gameObject.activeSelf && hud.CloseTutorialButton.activeSelf && !hud.ShowTutorialButtons.activeSelf);
        hud.OnClickNextTutorial();
        Assert.Equal((false, true, 30f), (hud.TutorialContainer.activeSelf, UserPrefs.isTutorialShown, traffic.maxSpeedForward));

        // A second level load checks that skip closes the tutorial and restores traffic speed the
        // same way.
        UserPrefs.isTutorialShown = false;
        StartLevel();
        hud.LevelStartAnimationFinished();
        hud.OnClickSkipTutorial();
        Assert.Equal((false, true, 30f), (hud.TutorialContainer.activeSelf, UserPrefs.isTutorialShown, hud.vm.trafficCars[0].maxSpeedForward));
    }

    [Fact]
    public void ChangeVehicleTakesThePlaceAndThePedals()
    {
        StartLevel();
        GameObject second = hud.vm.vehicles[1];
        // The second vehicle must take over the first one's position when it is swapped in.
        car.transform.localPosition = new Vector3(4, 0, 9);
        hud.ChangeVehicle();
        Assert.True(!car.gameObject.activeSelf && second.activeSelf);
        Assert.Equal(9, second.transform.localPosition.z);
        // The pedals must now drive the new vehicle rather than the old one.
        hud.onPressAccelerateForward(true);
        Engine.Frames(5);
        Assert.True(second.GetComponent<VehicleController>().speed > 0);
    }

    [Fact]
    public void RespawnPutsTheCarBackAtRest()
    {
        StartLevel();
        hud.onPressAccelerateForward(true);
        hud.onPressTurnLeft(true);
        // Sixty frames of throttle and left steering turn the car away from its starting heading.
        Engine.Frames(60);
        Assert.NotEqual(0, car.transform.localEulerAngles.y);
        hud.onPressRespawn(true);
        // Respawn returns the car to the origin, zero rotation and rest at once, without running a
        // frame.
        Assert.Equal((new Vector3(), new Vector3(), 0f), (car.transform.localPosition, car.transform.localEulerAngles, car.speed));
    }

    [Fact]
    public void HiddenPackageMessages()
    {
        StartLevel();
        // The package count is shown out of 10.
        UserPrefs.PackagesPicked = 3;
        hud.ShowHiddenPackagePickedMsg();
        Assert.Equal(("3/10", true), (hud.packageNo.text, hud.msgPanel.gameObject.activeSelf));
        TweenPosition tween = hud.msgPanel.GetComponent<TweenPosition>();
        Engine.Frames(10);
        // Stopping the tween mid slide checks that closing the popup moves it back to its start
        // position and re-enables the tween for the next popup.
        tween.enabled = false;
        hud.DisableMsgPopup();
        Assert.Equal((false, true, tween.from), (hud.msgPanel.gameObject.activeSelf, tween.enabled, hud.msgPanel.transform.localPosition));
        hud.ShowAllPackagePickedMsg();
        Assert.True(hud.msgPanelAll.gameObject.activeSelf);
        hud.DisableAllPackagePickedMsg();
        Assert.False(hud.msgPanelAll.gameObject.activeSelf);
    }

    /// <summary>
    /// The first case finishes the highest unlocked level and unlocks the next one; the second
    /// finishes an earlier level and leaves the unlock count alone.
    /// </summary>
    [Theory]
    [InlineData(2, 2, 3)]
    [InlineData(1, 2, 2)]
    public void ParkingFinishesTheLevelAndUnlocksTheNext(int level, int highestUnlocked, int unlockedAfter)
    {
        UserPrefs.unlockLevelsArrays[0] = highestUnlocked;
        StartLevel(level);
        hud.OnParkingComplete();
        // The finish lands on the 15th frame, 0.3 seconds after parking, and not before.
        Engine.Frames(14);
        Assert.False(WheelControllerGenericNew.isLevelFinished);
        Engine.Frames(1);
        Assert.Equal((true, unlockedAfter, LEVELCOMPLETE), (WheelControllerGenericNew.isLevelFinished, UserPrefs.unlockLevelsArrays[0], State()));
        Assert.Contains("progression Complete LevelComplete:Episode1:Level" + level, Log);
        // Once the level is finished, the clock no longer runs.
        float time = hud.time;
        Engine.Frames(5);
        Assert.Equal(time, hud.time);
    }

    [Fact]
    public void OffscreenPointersShowAndHide()
    {
        StartLevel();
        var pointers = new (GameObject pointer, Action<Vector2, float, float> show, Action hide)[]
        {
            (hud.OffscreenPointer, hud.setOffscreen, hud.NoOffscreen),
            (hud.OffscreenPointer1, hud.setOffscreen1, hud.NoOffscreen1),
            (hud.OffscreenPointer2, hud.setOffscreen2, hud.NoOffscreen2),
        };
        // Each pointer gets its own depth so the test can see that show keeps z while setting x
        // and y.
        float z = 0;
        foreach (var (pointer, show, hide) in pointers)
        {
            pointer.transform.localPosition = new Vector3(0, 0, ++z);
            // Shows the pointer at (10, 20), turned 45 degrees, at half opacity.
            show(new Vector2(10, 20), 45, 0.5f);
            Assert.Equal((true, new Vector3(10, 20, z), 45f, 0.5f), (pointer.activeSelf, pointer.transform.localPosition, pointer.transform.localEulerAngles.z, pointer.GetComponent<UITexture>().color.a));
            hide();
            Assert.False(pointer.activeSelf);
        }
        // Hiding a pointer that is no longer set must not throw.
        hud.OffscreenPointer1 = null;
        hud.NoOffscreen1();
    }
}

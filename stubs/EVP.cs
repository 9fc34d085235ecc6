// Stand-in for EVP, the vehicle physics package: only the members this project calls. No wheels
// or forces: the car speeds up and brakes along its heading, which turns with the steering.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput, brakeInput, steerInput;
        /// <summary>Metres per second, negative backwards.</summary>
        public float speed;
        public float maxSpeedForward = 30;
        const float acceleration = 5, braking = 10, turnDegreesPerMetre = 3;

        void FixedUpdate()
        {
            float dt = Time.deltaTime;
            if (brakeInput > 0)
                speed -= Math.Sign(speed) * Math.Min(Math.Abs(speed), braking * brakeInput * dt);
            else
                speed = Mathf.Clamp(speed + Mathf.Clamp(throttleInput, -1, 1) * acceleration * dt, -maxSpeedForward, maxSpeedForward);
            Vector3 angles = transform.localEulerAngles, position = transform.localPosition;
            angles.y += Mathf.Clamp(steerInput, -1, 1) * turnDegreesPerMetre * speed * dt;
            double heading = angles.y * Math.PI / 180;
            transform.localEulerAngles = angles;
            transform.localPosition = new Vector3(position.x + (float)Math.Sin(heading) * speed * dt, position.y, position.z + (float)Math.Cos(heading) * speed * dt);
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public float simulatedEngineRpm;
        const float idleRpm = 800, rpmPerMetrePerSecond = 150;

        void Update()
        {
            simulatedEngineRpm = idleRpm + Mathf.Abs(GetComponent<VehicleController>().speed) * rpmPerMetrePerSecond;
        }

        /// <summary>Mutes the engine's AudioSource on the same car.</summary>
        public void MuteSound(bool mute)
        {
            GetComponent<AudioSource>().mute = mute;
        }
    }

    public class CameraSmoothFollow : MonoBehaviour
    {
        public static float DistAdder, HeightAdder;
    }
}

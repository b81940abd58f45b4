/*
 * Wobbles a vehicle along x around its starting position, then eases it back when a race ends.
 * Start records that position, TriggerVehicleDynamics starts the wobble after a random delay,
 * FixedUpdate applies it, and ResetVehicleDynamics cancels any pending start and any running
 * tween.
 */
using System.Collections;
using UnityEngine;
using System;

[System.Serializable()]
public class TSS_Vehicle_Dynamics : MonoBehaviour
{
    private Vector3 originalPosition;
    private bool readyToGo;
    private float currentTime;
    private float initialDirection;

    public void Start() {
            originalPosition = this.transform.position;
            readyToGo = false;

            float randomDir = UnityEngine.Random.Range(-1.0f, 1.0f);

            // A roll of exactly 0 counts as -1, so the sign is never zero.
            initialDirection = (randomDir > 0) ? 1 : -1;
    }

    public void TriggerVehicleDynamics()
    {
        Invoke("StartVehicleDynamics", UnityEngine.Random.Range(0f, 1.5f));
    }

    public void StartVehicleDynamics()
    {
        this.readyToGo = true;
        this.currentTime = 0;
    }

    public void FixedUpdate() {

            if (readyToGo == true) {

                        // The integer Range calls return 1 and 2, so the offset is 2·sin(t) times
                        // the sign, between -2 and 2.
                        float vibration = Mathf.Sin(currentTime*UnityEngine.Random.Range(1,2)) * (UnityEngine.Random.Range(2,3) * this.initialDirection);

                        float positionX = originalPosition.x + vibration;

                        this.transform.position = new Vector3(positionX, this.transform.position.y, this.transform.position.z);

            }

            // The timer runs even while idle; StartVehicleDynamics zeroes it so each wobble starts
            // at sin(0).
            currentTime = currentTime + Time.deltaTime;
    }

    public void RaceEnded(object raceEnded)
    {
        // Only an argument equal to boolean true passes.
        if(object.Equals(raceEnded, true)) {
            readyToGo = false;
            float damper = originalPosition.x - this.transform.position.x;

            float randomDelay = UnityEngine.Random.Range(0.1f, 1f);

            iTween.MoveBy(this.gameObject, new Hashtable(){{"x", damper},{"time", 2},{"delay", randomDelay},{"easetype", "easeinoutquart"}});
        }
        
    }

    public void ResetVehicleDynamics() {
            iTween.Stop(this.gameObject);
            CancelInvoke("StartVehicleDynamics");
            this.readyToGo = false;
    }

}

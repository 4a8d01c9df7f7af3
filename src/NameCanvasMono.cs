/*
 * Turns this object toward the player camera every physics step, replacing an exact yaw of 0 with
 * -180.
 */
using UnityEngine;

public class NameCanvasMono : MonoBehaviour
{
    private void FixedUpdate()
    {
        this.transform.LookAt(GameManager.Self.PeopleCamTrans);
        if (this.transform.eulerAngles.y == 0)
        {
            this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, -180, this.transform.eulerAngles.z);
        }
    }
}

/*
 * Each physics step, this casts lines from the trigger's own height to each ground-check point,
 * pushing the punch when something first appears there and pulling it when nothing remains. Player
 * collisions record whether the clown stands on it, and ProcessParent then parents or unparents
 * the clown so it rides along.
 */
using UnityEngine;
using DG.Tweening;
using CircusActTwo;

public class PunchTrigger : CircusBehaviour {
    [SerializeField]
    private Punch m_Punch;
    [SerializeField]
    private Transform[] m_GroundCheck;
    private int m_ExceptMe;
    private bool m_PlayerOn;
    private bool m_Flag;
    private bool m_ObjectAbove;

    protected override void Awake() {
        base.Awake();
        // Mask of every layer except "IgnoreRaycast Not Clown", so linecasts skip that layer.
        m_ExceptMe = ~(1 << LayerMask.NameToLayer("IgnoreRaycast Not Clown"));
    }

    private GameObject ColliderAbove() {
        for (int i = 0; i < m_GroundCheck.Length; ++i) {
            Vector3 hitPosition = m_GroundCheck[i].position;
            // The start keeps the trigger's y and z with the check point's x, so the cast runs
            // straight to the point.
            Vector3 position = new Vector3(hitPosition.x, transform.position.y, transform.position.z);
            RaycastHit2D hit = Physics2D.Linecast(position, hitPosition, m_ExceptMe);
            if (hit) {
                return hit.collider.gameObject;
            }
        }
        return null;
    }

    private void FixedUpdate() {
        CheckObjectAbove();
        ProcessParent();
    }

    private void CheckObjectAbove() {
        bool objectAbove = ColliderAbove() != null;
        // Only transitions act, so a body resting above calls Push once, not every step.
        if (objectAbove && !m_ObjectAbove) {
            m_ObjectAbove = objectAbove;
            m_Punch.Push();
        }
        else if(!objectAbove && m_ObjectAbove) {
            m_ObjectAbove = objectAbove;
            m_Punch.Pull();
        }
    }

    private void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.CompareTag("Player") && m_Clown.CanJump) {
            // m_Flag marks a pending parent change for ProcessParent to apply next FixedUpdate.
            m_Flag = true;
            m_PlayerOn = true;
        }
    }

    private void OnCollisionStay2D(Collision2D col) {
        if (col.gameObject.CompareTag("Player") && m_Clown.CanJump) {
            m_Flag = true;
            m_PlayerOn = true;
        }
    }

    private void OnCollisionExit2D(Collision2D col) {
        if (col.gameObject.CompareTag("Player")) {
            // Exit skips the CanJump test, so leaving always unparents.
            m_Flag = true;
            m_PlayerOn = false;
        }
    }

    private void ProcessParent() {
        if (m_Flag) {
            m_Flag = false;
            if (m_PlayerOn) {
                m_Clown.transform.parent = this.transform;
            }
            else {
                m_Clown.transform.parent = null;
            }
        }
    }
}

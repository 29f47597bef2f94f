/*
 * Plays the push or pull animation by firing an Animator trigger; PunchHash hashes the trigger
 * names once, on first use.
 */
using UnityEngine;

namespace CircusActTwo
{
  public class PunchHash
  {
    public static int PushTrigger = Animator.StringToHash("Push");
    public static int PullTrigger = Animator.StringToHash("Pull");
  }

  public class Punch : CircusBehaviour
  {
    public void Push()
    {
      m_Animator.SetTrigger(PunchHash.PushTrigger);
    }

    public void Pull()
    {
      m_Animator.SetTrigger(PunchHash.PullTrigger);
    }
  }
}

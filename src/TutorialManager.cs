/*
 * Hides the hold-click hints once any candle that starts at zero has been lit. It also fires the
 * light-candles animation's "show" trigger once, on the first frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public List<CandleBehavior> candles;
    public List<GameObject> holdClicks;
    public bool hasHoldClicks;
    public Animator lightCandlesAnim;
    public bool candlesTutorialShowed;
    public Transform playerTransform;

    private void Update()
    {
        if (hasHoldClicks)
        {
            foreach(CandleBehavior c in candles)
            {
                if(c.hasBeenLitOnce && c.startsAtZero)
                {
                    hasHoldClicks = false;
                    foreach(GameObject g in holdClicks)
                    {
                        g.SetActive(false);
                    }
                }
            }
        }

        if (!candlesTutorialShowed)
        {
            // The flag is set straight after, so the trigger fires once. If candlesTutorialShowed
            // starts true, it never fires.
            lightCandlesAnim.SetTrigger("show");
            candlesTutorialShowed = true;
            
        }
    }
}

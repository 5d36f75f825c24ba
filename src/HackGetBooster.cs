/*
 * Ticking getBooster in the Inspector puts booster into the first Empty slot in
 * SlotManager.slotList on the next frame, then clears the flag.
 */
using UnityEngine;

public class HackGetBooster : MonoBehaviour {
    public BoosterInfo booster;
    public bool getBooster;

    private void Update()
    {
        if(getBooster)
        {
            getBooster = false;

            foreach(SlotManager s in SlotManager.slotList)
            {
                if (s.slotState == SlotManager.slotStates.Empty)
                {
                    s.FillSlot(booster);
                    break;
                }
            }
        }
    }
}

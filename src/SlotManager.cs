/*
 * Runs one booster slot whose contents persist through SerializationManager: the booster id
 * ("none" when empty), a finished flag under the slot's id, and one shared "slotWorking" key
 * naming the single slot being timed. FillSlot stores a booster and sets up the ClockManager;
 * SlotButtton starts timing when no slot is working, and once the clock's OnFinishWait marks it
 * finished, a second press opens the reward and empties it. StateSetter derives slotState from
 * these values, and any change raises the static OnChangeState so every enabled slot recomputes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotManager : MonoBehaviour {
    public enum slotStates { Empty, Start, Working, Claim, Locked }

    [Header("Setup")]
    public string slotId;

    [Header("References")]
    public static List<SlotManager> slotList;

    private ClockManager clock;

    public static event EventHandler OnChangeState;
    public delegate void EventHandler();

    public slotStates slotStateR;

    public slotStates slotState
    {
        get
        {
            return slotStateR;
        }

        set
        {
            // Only a real change notifies; since every enabled slot's StateSetter listens to
            // OnChangeState and sets slotState again, notifying on unchanged values would recurse
            // endlessly.
            var changed = slotStateR != value;
            slotStateR = value;

            if(changed)
            {
                NotifyChange();
            }
        }
    }

    public string boosterInfoId
    {
        get
        {
            return SerializationManager.ReadFileString("booster_" + slotId, "none");
        }

        set
        {
            SerializationManager.SaveFile("booster_" + slotId, value);
        }
    }

    /// <summary>
    /// Stored under the bare slotId key; setting it true also releases the shared slotWorking key
    /// so another slot can start.
    /// </summary>
    private bool finished
    {
        get
        {
            return SerializationManager.ReadFileBool(slotId, false);
        }

        set
        {
            SerializationManager.SaveFile(slotId, value);

            if (value)
            {
                slotWorking = "none";
            }
        }
    }
          
    private string slotWorking
    {
        get
        {            
            return SerializationManager.ReadFileString("slotWorking", "none");            
        }

        set
        {            
            SerializationManager.SaveFile("slotWorking", value);

            if (value == slotId)
            {
                clock.RestartTime();
            }              
        }
    }

    public bool IsWorking()
    {
        return slotWorking == slotId;
    }

    public bool IsAvailable()
    {
        return boosterInfoId == "none";
    }

    public bool CanBeStarted()
    {
        return slotWorking == "none" && !IsAvailable();
    }

    private void StartSlot()
    {
        slotWorking = slotId;
        clock.RestartTime();
        // The delay is the booster's hours times 3600 plus one; e.g. 3 hours gives 10801.
        NotificationsManager.CreateNotification(slotId,
            "Your boosted pack is ready!",
            "You can already collect your reward.",
            (GameManager.GetBoosterByID(boosterInfoId).hours * 3600) + 1);
    }
    
    public void SlotButtton()
    {   
        // The flag is cleared first and the booster opened while its id is still stored, before
        // the slot is emptied and its notification cancelled.
        if(finished)
        {            
            finished = false;             
            GetReward();
            boosterInfoId = "none";
            if (IsWorking())
                slotWorking = "none";
            StateSetter();
            NotificationsManager.CancelNotification(slotId);
            return;
        }

        if(IsWorking())
        {
            return;
        }
        
        if(CanBeStarted())
        {
            StartSlot();
        }   
        else
        {
            return;
        }

        StateSetter();
    }
    
    /// <summary>
    /// Order decides the state: finished beats working, and a filled slot that cannot start because
    /// another slot holds the working key falls through to Locked.
    /// </summary>
    private void StateSetter()
    {
        if(finished)
        {
            slotState = slotStates.Claim;
        }
        else if(IsWorking())
        {
            slotState = slotStates.Working;
        }    
        else if(CanBeStarted())
        {
            slotState = slotStates.Start;
        }   
        else if(IsAvailable())
        {                  
            slotState = slotStates.Empty;
        }        
        else
        {
            slotState = slotStates.Locked;
        }
    }

    private void SlotFinish()
    {
        if (!IsWorking())
            return;

        finished = true;
        StateSetter();
    }

    public void FillSlot(BoosterInfo booster)
    {
        boosterInfoId = (booster != null) ? booster.id : "none";
        // Loads the booster's hours into the clock; an empty slot returns early and leaves the
        // clock as it was.
        InitClock();
        StateSetter();
    }

    private void GetReward()
    {
        GameManager.GetBoosterByID(boosterInfoId).OpenBooster();        
    }

    private void InitList()
    {
        if(slotList == null)
        {
            slotList = new List<SlotManager>();
        }

        slotList.Add(this);
    }

    private void DestroyList()
    {        
        slotList = null;
    }

    private void InitClock()
    {
        if (IsAvailable() || boosterInfoId == "none")
            return;

        int hours = GameManager.GetBoosterByID(boosterInfoId).hours;
        clock.hours = hours;
        clock.SetTotalTime(hours, 0, 0);
    }

    public static void NotifyChange()
    {
        if(OnChangeState != null)
        {
            OnChangeState();
        }
    }

    private void OnEnable()
    {
        InitClock();
        clock.OnFinishWait += SlotFinish;
        OnChangeState += StateSetter;   
    }

    private void OnDisable()
    {
        clock.OnFinishWait -= SlotFinish;
        OnChangeState -= StateSetter;
    }

    private void OnDestroy()
    {
        DestroyList();
    }

    /// <summary>
    /// clock must be set here because OnEnable, which runs after Awake, uses it.
    /// </summary>
    private void Awake()
    {
        clock = GetComponent<ClockManager>();
        InitClock();
    }

    private void Start()
    {
        InitList();        
        // One broadcast makes every enabled slot, this one included, set its initial state and
        // lets SlotSetter views redraw.
        NotifyChange();
    }
}

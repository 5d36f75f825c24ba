/*
 * Plays crowd audio: a background loop starts idle ambience clips at random, and EventManager
 * handlers play the clap or boo group when a goal is scored, a goal attempt fails, or a match
 * ends. For goals, the group depends on GameManagerSoccer's gameType, on the goal's name and on
 * who BallSelector reports as the scorer. Enabling subscribes the handlers and starts the loop,
 * and disabling unsubscribes them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class Audience : MonoBehaviour
{
    [Tooltip("Game Sounds")]
    public AudioSource[] audienceLoopSounds;
    [Tooltip("Claps Sounds (Player scores)")]
    public AudioSource[] audienceClapsSounds;
    [Tooltip("Boosh Sounds (IA scores)")]
    public AudioSource[] audienceBoosSounds;



    void OnEnable()
    {
        // Removing each handler before adding it stops it from being attached twice when the
        // component is enabled again.
        EventManager.OnGoalEvent -= OnGoalEventHandled;
        EventManager.OnGoalEvent += OnGoalEventHandled;
        EventManager.OnFailGoalEvent -= OnGoalFailEventHandler;
        EventManager.OnFailGoalEvent += OnGoalFailEventHandler;
        EventManager.OnMatchEndedEvent -= OnMatchEndedHandler;
        EventManager.OnMatchEndedEvent += OnMatchEndedHandler;
        StartCoroutine(PlaySounds());
    }

    void OnDisable()
    {
        EventManager.OnGoalEvent -= OnGoalEventHandled;
        EventManager.OnFailGoalEvent -= OnGoalFailEventHandler;
        EventManager.OnMatchEndedEvent -= OnMatchEndedHandler;
    }


    /// <summary>
    /// Every 3 seconds each idle loop clip has a 99 in 1000 chance to start: Random.Range(0, 1000)
    /// returns 0 to 999, and only 901 to 999 pass.
    /// </summary>
    IEnumerator PlaySounds()
    {
        while (true)
        {
            for (int i = 0; i < audienceLoopSounds.Length; i++)
            {
                if (!audienceLoopSounds[i].isPlaying)
                {
                    bool mustPlay = Random.Range(0, 1000) > 900;
                    if (mustPlay)
                    {
                        audienceLoopSounds[i].Play();
                    }
                }
            }
            yield return new WaitForSeconds(3f);
        }
    }


    void OnGoalEventHandled(string canasta)
    {
        string goaler = BallSelector.instance.Goaler();
        // In gameType 0, a goal in GoalP1 boos and a goal in GoalP2 claps, whether CarAI or Player
        // scored. Any other scorer name plays nothing.
        if (GameManagerSoccer.instance.gameType == 0)
        {

            if (canasta.CompareTo("GoalP1") == 0 && goaler.CompareTo("CarAI") == 0)
            {
                foreach (AudioSource t in audienceBoosSounds)
                    t.Play();
            }
            else if (canasta.CompareTo("GoalP2") == 0 && goaler.CompareTo("Player") == 0)
            {
                foreach (AudioSource t in audienceClapsSounds)
                    t.Play();
            }
            else if (canasta.CompareTo("GoalP1") == 0 && goaler.CompareTo("Player") == 0)
            {
                foreach (AudioSource t in audienceBoosSounds)
                    t.Play();
            }
            else if (canasta.CompareTo("GoalP2") == 0 && goaler.CompareTo("CarAI") == 0)
            {
                foreach (AudioSource t in audienceClapsSounds)
                    t.Play();
            }
        }
        else if (GameManagerSoccer.instance.gameType > 0)
        {
            foreach (AudioSource t in audienceClapsSounds)
                t.Play();
        }
    }
    void OnGoalFailEventHandler(string noMatters)
    {
        foreach (AudioSource t in audienceBoosSounds)
            t.Play();
    }

    void OnMatchEndedHandler(int p1Points, int p2Points)
    {
        // In types 0 and 2 a draw counts for player 1 and claps. In other types any score above
        // zero for player 1 claps, so player 1 on 0 boos.
        if (GameManagerSoccer.instance.gameType == 0 || GameManagerSoccer.instance.gameType == 2)
        {
            if (p1Points >= p2Points)
            {
                foreach (AudioSource t in audienceClapsSounds)
                    t.Play();
            }
            else
            {
                foreach (AudioSource t in audienceBoosSounds)
                    t.Play();
            }
        }
        else
        {
            if (p1Points > 0)
            {
                foreach (AudioSource t in audienceClapsSounds)
                    t.Play();
            }
            else
            {
                foreach (AudioSource t in audienceBoosSounds)
                    t.Play();
            }
        }

    }



}

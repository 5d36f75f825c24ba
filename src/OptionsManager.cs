/*
 * Runs the options menu. On enable it loads the saved car, team, ball, game type, mass and AI
 * accuracy into the controls. SaveCarAndTeam writes them back to PlayerPrefs, and Play hands game
 * type and mass to GameGlobalsSoccer before loading the scene for that mode. Update also keeps a
 * frame-rate label current.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class OptionsManager : MonoBehaviour
{

    public Dropdown gameType;
    public Dropdown car;
    public Dropdown team;
    public Dropdown ball;
    public int aiAccuracySelected = 5;
    public int massValueSelected = 25;
    public Slider massValue;
    public Slider aiAccuracy;
    public Text aiValueLabel;
    public Text fpsValueLabel;
    public Text massValueLabel;

    float dt;
    float fps;
    int maxFps;
    int frameCount;
    float updateRate = 4.0f;

    void Awake()
    {

    }
    void OnEnable()
    {
        int selectedCarIndex = PlayerPrefs.GetInt("CarModelSelected", 0);
        int selectedTeamIndex = PlayerPrefs.GetInt("TeamSelected", 0);
        int selectedBallIndex = PlayerPrefs.GetInt("BallSelected", 0);
        int selectedGameIndex = PlayerPrefs.GetInt("GameTypeSelected", 0);
        int selectedMassValue = PlayerPrefs.GetInt("MassValueSelected", 25);
        // AI accuracy is stored inverted against 45. The default stored 5 shows as 40 on the
        // slider, and a slider at 30 is saved as 15.
        int selectedAiAccValue = 45 - PlayerPrefs.GetInt("AiAccuracy", 5);

        car.value = selectedCarIndex;
        team.value = selectedTeamIndex;
        ball.value = selectedBallIndex;
        gameType.value = selectedGameIndex;
        massValue.value = selectedMassValue;
        aiAccuracy.value = selectedAiAccValue;
        massValueLabel.text = selectedMassValue.ToString();


    }

    void Update()
    {
        frameCount++;
        dt += Time.deltaTime;
        if (dt > 1.0f / updateRate)
        {
            // Frames are counted in quarter-second windows, so 15 frames in 0.25 s shows 60.
            fps = frameCount / dt;
            frameCount = 0;
            dt -= 1.0f / updateRate;
            fpsValueLabel.text = (Mathf.FloorToInt (fps)).ToString();

        }

    }
    public void SaveCarAndTeam()
    {
        PlayerPrefs.SetInt("CarModelSelected", car.value);
        PlayerPrefs.SetInt("TeamSelected", team.value);
        // Player 2's team is picked again on every save, from 0 to 4, because the int upper bound
        // 5 is excluded.
        PlayerPrefs.SetInt("TeamSelectedPlayer2", Random.Range(0, 5));
        PlayerPrefs.SetInt("BallSelected", ball.value);
        PlayerPrefs.SetInt("GameTypeSelected", gameType.value);
        // The cast drops the fraction, so a mass slider at 25.7 saves 25.
        PlayerPrefs.SetInt("MassValueSelected", (int)massValue.value);
        PlayerPrefs.SetInt("AiAccuracy", 45 - (int)aiAccuracy.value);
        aiValueLabel.text = aiAccuracy.value.ToString();
        massValueLabel.text = Mathf.FloorToInt(massValue.value).ToString();
        

    }


    public void Play()
    {
        GameGlobalsSoccer.gameTypeNumber = gameType.value;
        GameGlobalsSoccer.massValue = (int)massValue.value;
        // Game type 0 loads the Game scene. Any other value resets the free-kick contest state to
        // its first point and loads FreeKickContest.
        if (gameType.value == 0)
            SceneManager.LoadScene("Game");
        else
        {
            PlayerPrefs.SetInt("IsFreeKickContestRunning", 0);
            PlayerPrefs.SetInt("IsPlayerOneTurn", 0);
            GameGlobalsSoccer.isPlayerOneTurn = true;
            GameGlobalsSoccer.currentFreeKickPoint = -1;
            SceneManager.LoadScene("FreeKickContest");
        }
    }


    public void ChangeValue()
    {

    }

}

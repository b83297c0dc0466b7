/*
 * Sets up fixed-track mode. On level load it shows only the bike matching the saved car index, and
 * it instantiates the track for the saved challenge level, destroying any previous track first.
 * Start builds the track only if OnLevelWasLoaded has not already done so. RunAgain rebuilds it.
 */
using UnityEngine;

public class FixedRaceSceneManager : MonoBehaviour {

    public static FixedRaceSceneManager self;
    public GameObject[] levels;
    public GameObject[] motos;
    private GameObject currentTrack;
    public bool wasLoaded = false;

    void Awake()
    {
        self = this;
    }

	// Use this for initialization
	void Start () 
    {
        MotorbikeSimu.self.endlessMode = false;
        if (wasLoaded == false)
        {
            ReloadLevel();
        }
	}

    void Update()
    {
    }

    void OnLevelWasLoaded(int level)
    {
        int current = Data.Self.CurrentCar;
        for (int i = 0; i < motos.Length; i++)
        {
            motos[i].SetActive(i == current);
        }

        if (wasLoaded == true)
        {
            return;
        }
        ReloadLevel();
        wasLoaded = true;
    }

    public void RunAgain()
    {
        ReloadLevel();
    }

    void ReloadLevel()
    {
        if (currentTrack != null)
        {
            Destroy(currentTrack);
        }
        
        int level = Data.Self.CurrentChallenageLevel;
        // An out-of-range saved level goes to the nearest valid index; for example, level 9 with 5
        // tracks gives index 4.
        level = Mathf.Clamp(level, 0, levels.Length - 1);
        currentTrack = (GameObject)Instantiate(levels[level], Vector3.zero, Quaternion.identity);
        currentTrack.SetActive(true);
    }
}

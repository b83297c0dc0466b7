/*
 * Times the race while the state is running and maps the elapsed time to a medal tier. WinCoin
 * only reports the coin amount. Award records a new best time, raises the stored star rating for
 * the current level, and adds the coins. Timing restarts at zero each time the component is
 * enabled.
 */
using UnityEngine;

public class TrackController : MonoBehaviour
{
    public static TrackController self;
    public float timeLimitGold;
    public float timeLimitSilver;
    public float timeLimitBronze;
    public int goldAwardCoin;
    public int silverAwardCoin;
    public int bronzeAwardCoin;

    public float timeElapse;

    void Update() {
        if (MotorbikeSimu.self.m_GameState != GameState.running) {
            return;
        }
        timeElapse += Time.deltaTime;
    }

    public int WinCoin() {
        // Tiers are checked in order with strict less-than. With gold 60, silver 90 and bronze
        // 120, a time of 75 earns silver, exactly 60 earns silver, and 120 or more earns 0.
        if (timeElapse < timeLimitGold) {
            return goldAwardCoin;
        }
        if (timeElapse < timeLimitSilver) {
            return silverAwardCoin;
        }
        if (timeElapse < timeLimitBronze) {
            return bronzeAwardCoin;
        }
        return 0;
    }

    public void Award() {
        int id = Data.Self.CurrentChallenageLevel;
        // A stored 0 counts as no record yet. The time is truncated when stored, so 75.8 is saved
        // as 75, and a later 75.5 does not replace it.
        if (Data.Self.GetLevelBestTime(id) == 0 || Data.Self.GetLevelBestTime(id) > timeElapse) {
            Data.Self.SetLevelBestTime(id, (int)timeElapse);
        }
        if (timeElapse < timeLimitGold) {
            // Stars only rise, so a silver run never lowers an earlier three-star rating.
            if (Data.Self.GetLevelStar(id) < 3) {
                Data.Self.SetLevelStar(id, 3);
            }
            Data.Self.CurrentCoin += goldAwardCoin;
        } else if (timeElapse < timeLimitSilver) {
            if (Data.Self.GetLevelStar(id) < 2) {
                Data.Self.SetLevelStar(id, 2);
            }
            Data.Self.CurrentCoin += silverAwardCoin;
        } else if (timeElapse < timeLimitBronze) {
            if (Data.Self.GetLevelStar(id) < 1) {
                Data.Self.SetLevelStar(id, 1);
            }
            Data.Self.CurrentCoin += bronzeAwardCoin;
        }
    }

    void OnEnable()
    {
        timeElapse = 0;
        self = this;
    }

}

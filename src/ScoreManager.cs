/*
 * Keeps the level's running score, adding the configured points for each ScoreType, reporting each
 * gain to the sensor manager and sending the new total to newScoreStatus listeners.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public ScoreEventProperties[] scoreProperties;

    public delegate void NewScoreStatusEventHandler(int newScore);
    public event NewScoreStatusEventHandler newScoreStatus;

    private int currentLevelPoints = 0;
    private SensorManager sensorManager;

    // Use this for initialization
    void Start()
    {
        sensorManager = SensorManager.GetInstance();
    }

    /// <summary>
    /// Also drops every newScoreStatus subscriber.
    /// </summary>
    public void resetScoreManagerEvents()
    {
        currentLevelPoints = 0;
        newScoreStatus = null;
    }

    public void addScorePoints(ScoreType scoreType)
    {
        // Fetched here as well in case points arrive before Start has run.
        if (sensorManager == null)
            sensorManager = SensorManager.GetInstance();
        // Every ScoreType passed in needs an entry in scoreProperties; the first match wins.
        int valueToAdd = getScoreProperties(scoreType).points;
        currentLevelPoints += valueToAdd;

        sensorManager.addSensorData(new SensorData(SensorType.SCORE_REACHED_POINTS, valueToAdd));
        if (newScoreStatus != null)
            newScoreStatus(currentLevelPoints);
    }

    public int getCurrentScore()
    {
        return currentLevelPoints;
    }

    public int getGoldEarned()
    {
        // Integer division happens before rounding: 29 points gives 1 gold, and 30 gives 2.
        return Mathf.RoundToInt(currentLevelPoints / 15);
    }

    public ScoreEventProperties getScoreProperties(ScoreType scoreType)
    {
        foreach (ScoreEventProperties sep in scoreProperties)
        {
            if (scoreType == sep.scoreType)
                return sep;
        }
        return null;
    }

}

[System.Serializable]
public class ScoreEventProperties
{
    public ScoreType scoreType;
    public int points;
}

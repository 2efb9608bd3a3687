/*
 * Loads ball tuning from two CSV text resources on first access and exposes it as a static map
 * from ball index to trigger sizes and explosion force. BallPower rows hold the numbers per power
 * index. BallData rows map each ball index to one of those power rows, so several balls can share
 * one entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public struct BallData
{
    public float triggerSize;
    public float bonusTriggerSize;
    public float force;

    /// <summary>
    /// Parses with the invariant culture so a decimal point reads the same under every device
    /// locale.
    /// </summary>
    public BallData(string triggerSizeData, string bonusTriggerSizeData, string forceData)
    {
        triggerSize = float.Parse(triggerSizeData, CultureInfo.InvariantCulture);
        bonusTriggerSize = float.Parse(bonusTriggerSizeData, CultureInfo.InvariantCulture);
        force = float.Parse(forceData, CultureInfo.InvariantCulture);
    }
}

class Ball
{
    private static Dictionary<int, BallData> _data;

    public Ball()
    {
    }

    public static Dictionary<int, BallData> data
    {
        get
        {
            // The constructed Ball exists only to run the instance loader, which fills the static
            // field.
            if (_data == null)
                new Ball().loadBallData();

            return _data;
        }
    }

    private void loadBallData()
    {
        BallData[] powerInfo;
        loadPowerInfo(out powerInfo);

        string[] value = Resources.Load<TextAsset>("Gamedata/BallData").text.Split('\n');

        _data = new Dictionary<int, BallData>();

        // Row 0 is a header, and blank lines such as a trailing newline are skipped; a repeated
        // ball index makes Add throw.
        for (int i = 1; i < value.Length; i++)
        {
            if (!string.IsNullOrEmpty(value[i]))
            {
                string[] input = value[i].Split(',');

                int index = int.Parse(input[0]);
                int powerIndex = int.Parse(input[1]);

                _data.Add(index, powerInfo[powerIndex]);
            }
        }
    }

    private void loadPowerInfo(out BallData[] powerInfo)
    {
        string[] temp = Resources.Load<TextAsset>("GameData/BallPower").text.Split('\n');
        // The array has one slot per line after the header, so each power index must be below the
        // line count minus one.
        powerInfo = new BallData[temp.Length - 1];

        for (int i = 1; i < temp.Length; i++)
        {
            if (!string.IsNullOrEmpty(temp[i]))
            {
                string[] input = temp[i].Split(',');

                int index = int.Parse(input[0]);

                powerInfo[index] = new BallData(input[1], input[2], input[3]);
            }
        }
    }

}

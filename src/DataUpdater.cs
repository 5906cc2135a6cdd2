/*
 * Migrates stored values by data version. While "DataVersion" reads below 1, the gold, gems and
 * experience integers are rewritten as strings produced by B64X.EncodeFrom. The version is then
 * set to 1 and saved, so the step does not repeat.
 */
using UnityEngine;

public class DataUpdater
{
    static string m_key = "DataVersion";
    public static void UpdateData()
    {
        if (Data.GetInt(m_key) < 1)
        {
            UpdateToVersion_1();
        }
    }

    static void UpdateToVersion_1()
    {
        Debug.Log("Update Data: Current Version " + Data.GetInt(m_key));
        // Only keys that exist are converted; absent keys stay absent.
        if(Data.ContainsKey("Gold"))
        {
            int gold = Data.GetInt("Gold");
            Data.SetString(B64X.EncodeFrom(gold), "Gold");
        }

        if(Data.ContainsKey("Gems"))
        {
            int gems = Data.GetInt("Gems");
            Data.SetString(B64X.EncodeFrom(gems), "Gems");
        }

        if(Data.ContainsKey("Exp"))
        {
            int exp = Data.GetInt("Exp");
            Data.SetString(B64X.EncodeFrom(exp), "Exp");
        }
        
        // The version is raised only after the conversions, and Save writes them all.
        Data.SetInt(1, m_key);
        Data.Save();
        Debug.Log("Update Data: New Version " + Data.GetInt(m_key));
    }

}

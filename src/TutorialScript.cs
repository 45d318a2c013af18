/*
 * Keeps one persistent instance that shows health and experience on screen and stores them as JSON
 * in playerInfo.dat under the persistent data path. Awake makes the first instance the shared
 * control and destroys later duplicates. Save and Load move the two values through PlayerData.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialScript : MonoBehaviour
{
    public static TutorialScript control;
    public float health;
    public float experience;


    void Awake()
    {

        if (control == null)
        {
            control = this;
        }
        else if (control != this)
        {
            // A second copy is destroyed so that control keeps pointing at the first instance.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 30), "Health: " + health);
        GUI.Label(new Rect(10, 40, 150, 30), "Experience: " + experience);
    }

    public void Save()
    {
        // FileMode.Create replaces any earlier save, and closing the writer also closes this
        // stream.
        FileStream saveFile = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Create);

        PlayerData data = new PlayerData();
        data.health = health;
        data.experience = experience;



        StreamWriter writer = new StreamWriter(saveFile);
        writer.Write(JsonUtility.ToJson(data));
        writer.Close();

    }




    public void Load()
    {
        // If there is no save file, the current values stay as they are.
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            FileStream saveFile = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            StreamReader reader = new StreamReader(saveFile);
            // Closed before parsing, so a damaged save doesn't keep the file open.
            string json = reader.ReadToEnd();
            reader.Close();
            PlayerData data = JsonUtility.FromJson<PlayerData>(json);


            health = data.health;
            experience = data.experience;
        }
    }
}

/// <summary>
/// JsonUtility writes and reads both public fields of this serializable class.
/// </summary>
[System.Serializable]
class PlayerData
{
    public float health;
    public float experience;
}

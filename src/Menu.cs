/*
 * Runs the main menu: buttons load the game scene, quit the application, or switch to a
 * best-scores view and back by toggling which UI objects are visible. LoadBeste reads the
 * high-score file written by Ende.Save and lists up to ten entries, numbered and right-aligned.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Button btStart;
    public Button btEnde;
    public Button btBest;
    public Button btBack;
    public TMP_Text txtBest;
    public TMP_Text txtTitel;
    public Image image;

    private void Start()
    {
        btStart.onClick.AddListener(ClickBtStart);
        btEnde.onClick.AddListener(ClickBtEnde);
        btBest.onClick.AddListener(ClickBtBest);
        btBack.onClick.AddListener(ClickBtBack);
    }

    public void ClickBtStart()
    {
        SceneManager.LoadScene("SampleScene");
    }

    public void ClickBtEnde()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }
    public void ClickBtBest()
    {
        // The file is reread on every click, so scores saved since the last view appear.
        LoadBeste();
        btBack.gameObject.SetActive(true);
        btEnde.gameObject.SetActive(false);
        btBest.gameObject.SetActive(false);
        btStart.gameObject.SetActive(false);
        txtBest.gameObject.SetActive(true);
        image.gameObject.SetActive(false);
    }
    public void ClickBtBack()
    {
        btBack.gameObject.SetActive(false);
        btEnde.gameObject.SetActive(true);
        btBest.gameObject.SetActive(true);
        btStart.gameObject.SetActive(true);
        txtBest.gameObject.SetActive(false);
        image.gameObject.SetActive(true);
    }

    private void LoadBeste()
    {
        try
        {
            // Without the file, txtBest keeps whatever text it already had; the empty catch below
            // does the same on any read error.
            if (!File.Exists("Save\\SAVE.TXT")) return;
            var speicherIn = File.ReadAllText("Save\\SAVE.TXT");
            string[] split = speicherIn.Split('\n');
            string zwischen = "";
            // Length - 1 drops the last element, the empty string after the final newline
            // Ende.Save writes; for example, "50\n40\n30\n" splits into four parts, and three are
            // listed.
            for (int i = 0; i < split.Length - 1 && i < 10; i++)
            {
                // The tenth line is padded to 18 rather than 20 because its "10. " prefix is
                // wider, which keeps the scores' right edges in line.
                zwischen += (i + 1) + ". " + (i == 9 ? split[i].PadLeft(18) : split[i].PadLeft(20)) + "\n";
            }

            txtBest.text = zwischen;
        }
        catch {}
    }
}

/*
 * Runs the end-of-game screen: on start it merges Data.Points into the high-score file, then shows
 * the run's score, level and kills per ship type. The high-score file holds one integer per line,
 * best first, at most ten; Save reads it, adds the new score, sorts it and rewrites it. Escape and
 * one button return to the menu scene, while the other two buttons swap between the results panel
 * and a second panel by toggling six UI objects in mirror image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ende : MonoBehaviour
{
    public TMP_Text txt;
    public Button btBack;
    public Button btBack2;
    public Button btSec;
    public TMP_Text txtRes;
    public TMP_Text txtSec;
    public Image image;
    public Image imageSec;
    private void Start()
    {
        // Save runs once per load of this scene, so each showing adds exactly one score to the
        // list.
        Save();
        txt.text = "Punkte:           \t" + Data.Points+
                   "\nLevel:            \t" +Data.Level+
                   "\nBrigg:            \t" +Data.Schiff1+
                   "\nFleute:           \t" +Data.Schiff2+
                   "\nKorvette:         \t" +Data.Schiff3+"\n";
        btBack.onClick.AddListener(ClickBtBack);
        btBack2.onClick.AddListener(ClickBtBack2);
        btSec.onClick.AddListener(ClickBtSec);

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    private void Save()
    {
        string save = "";
        List<int> resListe = new List<int>();
        // The relative path resolves against the working directory; Menu.LoadBeste reads the same
        // file.
        if (File.Exists("Save\\SAVE.TXT"))
        {
            var speicherIn = File.ReadAllText("Save\\SAVE.TXT");
            var split = speicherIn.Split('\n');
            // Only the first ten lines are read. The empty string after the final newline, and any
            // other line that is not a plain integer, throws in Convert and is dropped by the
            // empty catch.
            for (int i = 0; i < split.Length && i < 10; i++)
            {
                try
                {
                    resListe.Add(Convert.ToInt32(split[i]));
                }
                catch {}
            }
        }
        else
            Directory.CreateDirectory("Save");
        resListe.Add(Data.Points);
        // Example: a file with 50, 30, 10 and Points 40 gives 50, 40, 30, 10; equal scores stay as
        // separate entries.
        var resListeSorted = resListe.OrderByDescending(o => o).ToList();

        // With ten entries kept, a new score lower than ten stored ones falls off straight away.
        // Every entry, the last included, ends in a newline, which Menu.LoadBeste relies on.
        for (int i = 0; i < resListeSorted.Count && i < 10; i++)
        {
            save += resListeSorted[i] + "\n";
        }     
        File.WriteAllText("Save\\SAVE.TXT" ,save);
    }

    public void ClickBtBack()
    {
        SceneManager.LoadScene("Menu");
    }
    public void ClickBtBack2()
    {
        // Shows the results panel and hides the second one; ClickBtSec does the exact opposite.
        image.gameObject.SetActive(true);
        imageSec.gameObject.SetActive(false);
        btBack.gameObject.SetActive(true);
        btBack2.gameObject.SetActive(false);
        txtRes.gameObject.SetActive(true);
        txtSec.gameObject.SetActive(false);
    }
    public void ClickBtSec()
    {
        image.gameObject.SetActive(false);
        imageSec.gameObject.SetActive(true);
        btBack.gameObject.SetActive(false);
        btBack2.gameObject.SetActive(true);
        txtRes.gameObject.SetActive(false);
        txtSec.gameObject.SetActive(true);
    }
}

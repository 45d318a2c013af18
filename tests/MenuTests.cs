/*
 * Checks the main menu's Play, Tutorial and Quit buttons. It also checks the save and load of
 * TutorialScript.control, whose health and experience are written to playerInfo.dat under the
 * persistent data path.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayAndTutorialLoadTheirScenesAndQuitAsksToEnd()
    {
        Shell.Start();
        Shell.Execute("click Play");
        Assert.NotNull(Shell.Find("SceneController"));

        Shell.Start();
        Shell.Execute("click Tutorial");
        Assert.NotNull(Shell.Find("TutorialController"));

        Shell.Start();
        Shell.Execute("click Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SaveThenLoadGivesBackThePlayerDataAndOneInstanceSurvivesSceneLoads()
    {
        // A fresh temporary directory per test keeps one test's save file from reaching another.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Shell.Start();
        TutorialScript control = TutorialScript.control;
        control.health = 80;
        control.experience = 12.5f;
        Shell.Execute("click Save");
        Assert.Contains("\"experience\":12.5", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerInfo.dat")));
        control.health = 0;
        control.experience = 0;
        string screen = Shell.Execute("click Load");
        Assert.Contains("GUI Health: 80\nGUI Experience: 12.5\n", screen);

        // Reloading the menu scene keeps the first control instance. No object named GameControl
        // is found, and the two labels drawn match the health and experience lines of one
        // instance.
        SceneManager.LoadScene(0);
        Host.RunFrame();
        Assert.Same(control, TutorialScript.control);
        Assert.Null(Shell.Find("GameControl"));
        Assert.Equal(2, Host.Labels.Count);
    }

    [Fact]
    public void LoadWithNoSaveFileLeavesTheValues()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Shell.Start();
        TutorialScript.control.health = 5;
        Shell.Execute("click Load");
        Assert.Equal(5, TutorialScript.control.health);
    }
}

/*
 * Drives scene_start through the base class's actions and checks what each step leaves behind: the
 * saved user, log lines, which roots and canvases are active, and the deflection manager's state.
 * A test first types a country and a name and clicks Next, which saves the user as "TW_Amy" and
 * swaps the input root for the selection root. Selection buttons then load a scene and set its
 * tag, Back returns to the selection, and Clear and Quit change saved values. Each test starts
 * from a new temporary prefs file, so values saved by one test do not reach the next.
 */
using System.IO;
using BRIRIVEL;
using BRIRIVEL.Deflection.Manager;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartSceneTests : SceneTest
    {
        [Fact]
        public void Entry_saves_the_user_and_opens_the_selection()
        {
            Do("type CountryField TW", "type NameField Amy", "click NextBtn");

            Assert.Equal("TW_Amy", BRIRIVELConst.GetUser());
            Assert.Equal("TW", Text("CountryTxt"));
            Assert.Equal("Amy", Text("NameTxt"));
            Assert.True(Logged(" [0] user info : TW_Amy"));
            Assert.False(Obj("InputRoot").activeSelf);
            Assert.True(Obj("SceneRoot").activeSelf);
        }

        [Fact]
        public void Entry_with_an_empty_field_changes_nothing()
        {
            // Only the country is typed, so the name stays empty and the user stays "" from the
            // fresh prefs file.
            Do("type CountryField TW", "click NextBtn");

            Assert.Equal("", BRIRIVELConst.GetUser());
            Assert.True(Obj("InputRoot").activeSelf);
            Assert.False(Obj("SceneRoot").activeSelf);
        }

        /// <summary>
        /// A deflectionType of -1 marks the diffraction rows, which skip the manager checks; all
        /// four deflection buttons load one scene with tag "1b" and differ only in the type 0 to 3
        /// that the manager reports.
        /// </summary>
        [Theory]
        [InlineData("Diffraction0Btn", "scene_diffraction-0", "2a", -1)]
        [InlineData("DiffractionBtn", "scene_diffraction", "2b", -1)]
        [InlineData("Deflection1aBtn", "scene_deflection-1b", "1b", 0)]
        [InlineData("Deflection1bBtn", "scene_deflection-1b", "1b", 1)]
        [InlineData("Deflection1cBtn", "scene_deflection-1b", "1b", 2)]
        [InlineData("Deflection1dBtn", "scene_deflection-1b", "1b", 3)]
        public void Each_selection_button_loads_its_scene(string button, string scene, string tag, int deflectionType)
        {
            DoAfterEntry("click " + button);

            Assert.Equal(tag, BRIRIVELConst.GetSceneTag());
            Assert.True(Logged(" [0] Select secene : " + scene));
            Assert.True(Obj("ShareCanvas").activeInHierarchy);
            Assert.Null(GameObject.Find("StartCanvas"));
            if (deflectionType >= 0)
            {
                Assert.Equal(deflectionType, DeflectionDefaultManager.Instance.GetDeflectionType());
                Assert.NotNull(GameObject.Find("DeflectionView"));
            }
        }

        [Fact]
        public void Back_logs_the_separator_and_shows_the_selection_at_once()
        {
            // The selection root is shown again without typing the entry a second time.
            DoAfterEntry("click DiffractionBtn", "click BackBtn");

            Assert.True(Logged("[2b] Leave scene"));
            Assert.True(Logged(" --------------------------------------------------"));
            Assert.True(Logged(" [0] Select secene : scene_start"));
            Assert.True(Obj("SceneRoot").activeInHierarchy);
            Assert.False(Obj("InputRoot").activeInHierarchy);
            Assert.False(Obj("ShareCanvas").activeInHierarchy);
        }

        [Fact]
        public void Clear_deletes_every_saved_value()
        {
            // The drag and Back happen before Clear, so the empty file is checked after the user
            // entry and a deflection scene have both been used.
            DoAfterEntry("click Deflection1bBtn", "drag Mirror 20 -15", "click BackBtn", "click ClearBtn");

            Assert.Equal("", BRIRIVELConst.GetUser());
            Assert.Empty(File.ReadAllLines(PlayerPrefs.FilePath));
        }

        [Fact]
        public void Quit_deletes_the_saved_deflection_parameters()
        {
            DeflectionDefaultManager.Instance.UpdateDeflectionType(1);
            DeflectionDefaultManager.Instance.UpdateDeflectionParam("1 2 3 4 5 6");

            // After Quit, the parameter string set just above reads "280 0.3 0.8 35 0.2 100",
            // while the type set to 1 stays unchanged.
            EngineHost.Quit();

            Assert.Equal("280 0.3 0.8 35 0.2 100", DeflectionDefaultManager.Instance.GetDeflectionParam());
            Assert.Equal(1, DeflectionDefaultManager.Instance.GetDeflectionType());
        }
    }
}

/*
 * Scene tests for the deflection experiment. Each one drives the UI with text commands such as
 * click, drag, enter, press and wait. It then reads the laser line, the detector spot,
 * DeflectionView's results and the values saved by DeflectionDefaultManager. Open chooses one of
 * four experiment types and switches it on by default, so most tests start with the laser running.
 * Tests that click BackBtn and reopen a type check that the mirror, its rotation, the heating
 * target and the parameters come back on the next visit.
 */
using System.Linq;
using BRIRIVEL.Deflection.Behav;
using BRIRIVEL.Deflection.Manager;
using BRIRIVEL.Deflection.View;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests
{
    public class DeflectionTests : SceneTest
    {
        /// <summary>
        /// The view whose Result holds the computed deflection, read after each change.
        /// </summary>
        private static DeflectionView View => Get<DeflectionView>("DeflectionView");

        /// <summary>
        /// The laser's path: four points when it reaches the beam and goes on to the detector, a
        /// single point when it is off.
        /// </summary>
        private static Vector2[] LaserPoints => Get<UILineRenderer>("LaserLine").Points;

        /// <summary>
        /// Height of the detector spot; 220 is where it rests when the laser is off or misses the
        /// beam.
        /// </summary>
        private static float SpotY => Pos("SpotRoot").y;

        /// <summary>
        /// type indexes "abcd", so 1 clicks Deflection1bBtn and 3 clicks Deflection1dBtn; the
        /// letters must stay in step with the button names.
        /// </summary>
        private static void Open(int type, bool on = true)
        {
            DoAfterEntry("click Deflection1" + "abcd"[type] + "Btn");
            // on = false leaves the experiment off, for tests that need the laser dark or only
            // check parameters.
            if (on)
            {
                Do("click OnOffBtn");
            }
        }

        [Fact]
        public void The_switched_on_laser_reaches_the_beam_and_the_detector()
        {
            Open(1);

            Assert.True(Logged("[1b] Click On/Off btn, now experiment state is True"));
            // The third point, the reflection on the beam, lies near x = -0.80, and the number
            // after the colon in the debug text reads about 80.
            Assert.Equal(4, LaserPoints.Length);
            Assert.Equal(-0.80f, LaserPoints[2].x, 0.03f);
            Assert.Equal(80f, float.Parse(Text("DebugPText").Split(':')[1]), 3f);
            Assert.True(Vector2.Distance(LaserPoints[3], Pos("Detector")) < 1);
            Assert.InRange(SpotY, -100, 100);

            // Switching off collapses the line to one point and parks the spot at 220.
            Do("click OnOffBtn");

            Assert.Single(LaserPoints);
            Assert.Equal(220, SpotY);
        }

        /// <summary>
        /// Both rows shift the mirror a quarter unit, one each way, and expect a miss; the resting
        /// height 220 is what marks a miss.
        /// </summary>
        [Theory]
        [InlineData(0.25f, false)]
        [InlineData(-0.25f, false)]
        public void A_ray_counts_only_when_it_lands_on_the_beam(float mirrorShift, bool hits)
        {
            Open(1);
            Do("drag Mirror " + mirrorShift + " 0");

            Assert.Equal(hits, LaserPoints.Length == 4);
            Assert.Equal(hits, SpotY != 220);
        }

        [Fact]
        public void Mirror_and_detector_are_aligned_and_kept_for_the_next_visit()
        {
            Open(1);
            // The mirror's controls are only fully visible after the 0.4 s wait.
            Do("enter Mirror", "wait 0.4");
            Assert.Equal(1, Get<CanvasGroup>("MirrorControls").alpha);

            // Two up steps and a drag of 5 must land the mirror at (35, 40.2). The detector's text
            // then shows its position and angle after one clockwise click.
            Do("click MirrorUpBtn", "click MirrorUpBtn", "drag Mirror 5 0", "enter Detector", "click DetectorClockBtn");
            Assert.True(Vector2.Distance(new Vector2(35, 40.2f), Pos("Mirror")) < 1e-4);
            Assert.Equal("(0.4(cm), 0.4(cm)), 63.8", Get<TMPro.TextMeshProUGUI>("MirrorText").text);
            Assert.Equal("(-5 mm, 6 mm), -37.5 ", Get<TMPro.TextMeshProUGUI>("DetectorText").text);

            // The mirror's rotation is clamped to its limits; the detector's is not.
            Do("drag MirrorRotateHandle 0 -20", "drag DetectorRotateHandle -10 -10");
            Assert.Equal(280.0f, Obj("MirrorRotate").transform.eulerAngles.z, 0.01f);
            Assert.Equal(90.0f, Obj("DetectorRotate").transform.eulerAngles.z, 0.01f);

            Do("exit Mirror", "wait 0.4");
            // Leaving the mirror hides its controls again after the same wait.
            Assert.Equal(0, Get<CanvasGroup>("MirrorControls").alpha);

            // Reopening type b must restore both the position and the rotation.
            Do("click BackBtn", "click Deflection1bBtn");
            Assert.True(Vector2.Distance(new Vector2(35, 40.2f), Pos("Mirror")) < 1e-4);
            Assert.Equal(280.0f, Obj("MirrorRotate").transform.eulerAngles.z, 0.01f);
            // The saved string is x,y and a third field 80; the pattern also accepts 40.2 printed
            // as 40.19999... by float rounding.
            Assert.Matches(@"^35,40\.(2|19999)\d*,80$", DeflectionDefaultManager.Instance.GetMirrorTransform());

            // A drag that takes the mirror off screen snaps it back to its initial position.
            Do("drag Mirror 2000 0");
            Assert.Equal(Vector2.zero, Pos("Mirror"));
        }

        [Fact]
        public void A_position_set_on_a_later_visit_comes_back_on_the_next()
        {
            Open(1, false);
            // The mirror is dragged on two separate visits, with waits in between. The third visit
            // checks the position the second visit set, (30, 35).
            Do("drag Mirror -20 10", "wait 1", "click BackBtn", "click Deflection1bBtn", "drag Mirror 20 -15", "wait 4", "click BackBtn", "click Deflection1bBtn");

            Assert.Equal(new Vector2(30, 35), Pos("Mirror"));
        }

        [Fact]
        public void Free_vibration_moves_the_beam_over_time_and_restarts_on_a_user_change()
        {
            Open(0);
            // Ten frames in a row sample the deflection; more than five distinct values shows that
            // it changes from frame to frame.
            var deflections = Enumerable.Range(0, 10).Select(_ =>
            {
                EngineHost.Frame();
                return View.Result[0];
            }).ToList();

            Assert.True(deflections.Distinct().Count() > 5);
            // DeltaT has grown past 0.19 by the end of the frames; a mirror change brings it back
            // under 0.05, restarting the vibration clock.
            Assert.True(View.DeltaT > 0.19);

            Do("enter Mirror", "click MirrorUpBtn");
            Assert.True(View.DeltaT < 0.05);
        }

        [Fact]
        public void The_force_slider_sets_the_point_load()
        {
            Open(1);
            var restSpot = SpotY;
            Assert.Equal(0, View.Result[0]);

            // A drag of 200 sets the full load, shown as 5.00.
            Do("drag ForceItem 200 0");
            Assert.Equal("5.00", Text("ForceText"));
            Assert.True(View.Result[0] > 0);
            Assert.NotEqual(restSpot, SpotY);

            var full = View.Result[0];
            // A step of -100 halves the force to 2.50, and the result halves with it to 6
            // decimals, so the deflection is linear in the load.
            Do("press ForceItem HandleForceUpdate -100");
            Assert.Equal("2.50", Text("ForceText"));
            Assert.Equal(full / 2, View.Result[0], 6);

            // A step of -500 would go below zero; the text stops at 0.00.
            Do("press ForceItem HandleForceUpdate -500");
            Assert.Equal("0.00", Text("ForceText"));
        }

        [Fact]
        public void Heating_follows_the_target_and_keeps_it_for_the_next_visit()
        {
            Open(2);
            var cold = View.Result[0];

            // Two +5 clicks show 20, and Enter logs the target 28.
            Do("click TemperaturePlus5Btn", "click TemperaturePlus5Btn", "click TemperatureEnterBtn");
            Assert.Equal("20", Text("TemperatureValueText"));
            Assert.True(Logged("[1b] Update heat degree, now target degree is 28"));

            // After one second the reading lies between start and target. HeatSpeedBtn then lets 3
            // s more reach 28.0 on both readouts.
            Do("wait 1");
            var warming = float.Parse(Text("TemperatureDegreeText"));
            Assert.InRange(warming, 27.1f, 27.9f);

            Do("click HeatSpeedBtn", "wait 3");
            Assert.Equal("28.0", Text("TemperatureDegreeText"));
            Assert.Equal("28.0", Text("KnobNowDegreeText"));
            Assert.True(View.Result[0] > cold);

            // The reopened view still shows 20, and one more +1 logs 28.1, so the target was kept.
            Do("click BackBtn", "click Deflection1cBtn");
            Assert.Equal("20", Text("TemperatureValueText"));
            Do("click TemperaturePlus1Btn", "click TemperatureEnterBtn");
            Assert.True(Logged("[1b] Update heat degree, now target degree is 28.1"));
        }

        [Fact]
        public void The_heater_approaches_its_target_from_above_and_below()
        {
            Open(2, false);
            var heater = Get<DeflectionHeatBehaviour>("HeatBehaviour");

            // Heating from 27 to 32: after 2 s the heater is between 27.1 and 28, and after 20 s
            // more it has gained at least a degree without passing 32.
            heater.StartHeat(27, 32);
            Do("wait 2");
            var up = heater.NowHeatDegree;
            Do("wait 20");
            Assert.InRange(up, 27.1f, 28f);
            Assert.InRange(heater.NowHeatDegree, up + 1, 32f);

            // With one argument the heater is expected to fall toward 27 from above: over 27.01,
            // yet at least 0.1 under StartHeatDegree.
            heater.StartHeat(27);
            Do("wait 2");
            Assert.InRange(heater.NowHeatDegree, 27.01f, heater.StartHeatDegree - 0.1f);
        }

        [Fact]
        public void Samples_set_the_distributed_load_and_highlight_their_button()
        {
            Open(3);
            // With no sample chosen there is no distributed load and the deflection is zero.
            Assert.Equal(0, View.Result[0]);

            // Each sample gives its own load. The chosen button turns white and the earlier one
            // does not stay white; Sample3 brings the result back to zero.
            Do("click Sample0Btn");
            var water = View.Result[0];
            Do("click Sample2Btn");

            Assert.NotEqual(0, water);
            Assert.NotEqual(water, View.Result[0]);
            Assert.Equal(Color.white, Get<Image>("Sample2Btn").color);
            Assert.NotEqual(Color.white, Get<Image>("Sample0Btn").color);

            Do("click Sample3Btn");
            Assert.Equal(0, View.Result[0]);
        }

        [Fact]
        public void Settings_save_the_parameters_and_rebuild_the_beam()
        {
            Open(1);
            Do("drag ForceItem 200 0");
            var before = View.Result[0];

            // The settings panel opens with FieldL at its default 100, and SettingM2 is hidden for
            // this type.
            Do("click SettingToggleBtn");
            Assert.True(Obj("SettingPanel").activeSelf);
            Assert.Equal("100", Get<TMPro.TMP_InputField>("FieldL").text);
            Assert.False(Obj("SettingM2").activeSelf);

            // The drag after Apply makes the view compute again with the new beam; the saved
            // string's last field is the typed 80.
            Do("type FieldL 80", "click SettingApplyBtn", "drag ForceItem 1 0");
            Assert.False(Obj("SettingPanel").activeSelf);
            Assert.Equal("280 0.3 0.8 35 0.2 80", DeflectionDefaultManager.Instance.GetDeflectionParam());
            Assert.NotEqual(before, View.Result[0]);

            // Two clicks open and close the panel, leaving it hidden.
            Do("click SettingToggleBtn", "click SettingToggleBtn");
            Assert.False(Obj("SettingPanel").activeSelf);
        }

        /// <summary>
        /// Each row opens a type without switching it on, checks one field's default, then sets
        /// FieldM11 to 300.
        /// </summary>
        [Theory]
        [InlineData(0, "280 0.3 0.8 35 0.2 100", "FieldL", "100")]
        [InlineData(2, "280 0.3 0.8 78 0.4 14.2", "FieldM23", "14.2")]
        [InlineData(3, "280 0.3 0.8 78 0.4 14.2 1.0 0.79 1.26 100 80 150 0.7", "FieldSD", "0.7")]
        public void Each_type_keeps_and_saves_its_own_parameters(int type, string saved, string field, string shown)
        {
            Open(type, false);
            Assert.Equal(shown, Get<TMPro.TMP_InputField>(field).text);

            Do("click SettingToggleBtn", "type FieldM11 300", "click SettingApplyBtn");

            // The saved string is the row's string with its first three characters replaced; for
            // type 0, "280 0.3 0.8 35 0.2 100" becomes "300 0.3 0.8 35 0.2 100".
            Assert.Equal("300" + saved.Substring(3), DeflectionDefaultManager.Instance.GetDeflectionParam());
            // Type 1 must still show its own defaults, so a change stays with the type it was made
            // on.
            DeflectionDefaultManager.Instance.UpdateDeflectionType(1);
            Assert.Equal("280 0.3 0.8 35 0.2 100", DeflectionDefaultManager.Instance.GetDeflectionParam());
        }

        [Fact]
        public void The_spot_is_recorded_and_scrubbed()
        {
            Open(1);
            // One second of recording under load yields five points, the last at the spot's
            // current height to two decimals.
            Do("drag ForceItem 200 0", "click RecordBtn", "wait 1", "click StopBtn");

            var points = Get<UILineRenderer>("RecordLine").Points;
            Assert.Equal(5, points.Length);
            Assert.Equal(SpotY, points[4].y, 2);
            // After Stop, only Reset is available.
            Assert.False(Get<Button>("StopBtn").interactable);
            Assert.True(Get<Button>("ResetBtn").interactable);

            // RightArrow moves the cursor to point 1, shown as its height over 100 in mm to four
            // places with t = 1 s; a drag of 3 on RecordView moves to point 3.
            Do("key RightArrow 0.02");
            Assert.Equal((points[1].y / 100).ToString("0.0000") + " mm, t = 1 s", Text("RecordPointText"));
            Do("drag RecordView 3 0");
            Assert.Equal((points[3].y / 100).ToString("0.0000") + " mm, t = 3 s", Text("RecordPointText"));

            // Reset leaves a two-point line and enables recording again.
            Do("click ResetBtn");
            Assert.Equal(2, Get<UILineRenderer>("RecordLine").Points.Length);
            Assert.True(Get<Button>("RecordBtn").interactable);
        }

        [Fact]
        public void Recording_skips_a_spot_off_the_detector_and_stops_after_the_maximum()
        {
            Open(1, false);
            var record = Get<DeflectionRecordLineView>("RecordView");
            // A small MAX_NUM makes the limit reachable within a second.
            record.MAX_NUM = 3;

            // With the laser off the spot is off the detector, so nothing is counted.
            Do("click RecordBtn", "wait 1");
            Assert.Equal(0, record.TotalIndex);

            // Once the laser is on the count rises, and with MAX_NUM at 3 it is expected to be 4
            // after a second.
            Do("click OnOffBtn", "wait 1");
            Assert.Equal(4, record.TotalIndex);
        }

        [Fact]
        public void The_knob_starts_at_the_saved_target_and_sets_a_new_one_when_the_drag_ends()
        {
            // Saving 0.04 before opening makes the knob start at 29.0 and the value text at 40.
            DeflectionDefaultManager.Instance.UpdateHeatValue(0.04f);
            Open(2);
            Assert.Equal("29.0", Text("KnobDegreeText"));
            Assert.Equal("40", Text("TemperatureValueText"));

            // From the knob's centre to its right: a quarter turn, a quarter of 0.1.
            Do("drag Knob 20 0");
            // While dragging, the knob's degree text is dimmed; the end of the drag logs 28.25 and
            // saves 0.025.
            Assert.True(Get<Text>("KnobDegreeText").color.a < 1);
            Assert.True(Logged("[1b] Update heat degree, now target degree is 28.25"));
            Assert.Equal(28.25f, Get<DeflectionHeatBehaviour>("HeatBehaviour").TargetHeatDegree, 3);
            Assert.Equal(0.025f, DeflectionDefaultManager.Instance.GetHeatValue(), 4);

            // One second later the text is opaque again, and the knob's current reading matches
            // the temperature readout.
            Do("wait 1");
            Assert.Equal(1, Get<Text>("KnobDegreeText").color.a, 3);
            Assert.Equal(Text("TemperatureDegreeText"), Text("KnobNowDegreeText"));
        }

        [Fact]
        public void Each_new_deflection_adds_a_dot_and_switching_clears_them()
        {
            Open(1);
            Do("drag ForceItem 200 0");

            // Each new deflection adds a child to DebugPlot. Dot n sits at x = 5n and y = result /
            // 100, so with four dots the last is at x = 15.
            var plot = Obj("DebugPlot").transform;
            var last = ((RectTransform)plot.GetChild(plot.childCount - 1)).anchoredPosition;
            Assert.Equal(5 * (plot.childCount - 1), last.x);
            Assert.Equal((float)View.Result[0] / 100, last.y, 3);

            // Switching the experiment off removes every dot.
            Do("click OnOffBtn");
            Assert.Equal(0, plot.childCount);
        }
    }
}

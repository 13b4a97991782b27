/*
 * Scene tests for the diffraction experiment. A laser item dragged onto the slot loads its
 * sprites, and the experiment image then shows a sprite named after the wavelength, the screen
 * distance and, on the movable bench, the sample position. A colour picker reads a position and an
 * intensity from the gray twin image under a mouse press and moves with the arrow keys.
 * DiffractionBtn reaches the 2b bench and Diffraction0Btn the 2a bench, and both are checked
 * through log lines, sprite names and panel state.
 */
using System.Linq;
using BRIRIVEL.Diffraction.UI;
using BRIRIVEL.Diffraction.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class DiffractionTests : SceneTest
    {
        /// <summary>
        /// The name of an Image's sprite, or null when it shows none.
        /// </summary>
        private static string Sprite(string image) => Get<Image>(image).sprite?.name;

        /// <summary>
        /// Drags the first laser item (351 nm) onto the slot and waits for its sprites.
        /// </summary>
        private static void Mount()
        {
            // The one-second wait covers the delay before the laser is set and the asset loading
            // checked in the first test.
            DoAfterEntry("click DiffractionBtn", "drag LaserItem 100 -160", "wait 1");
        }

        [Fact]
        public void A_laser_dragged_onto_the_slot_is_mounted_and_its_sprites_load()
        {
            DoAfterEntry("click DiffractionBtn");
            var lasers = Obj("LaserList").transform;
            // The list holds seven lasers in this order, and Mount uses the first.
            Assert.Equal(new[] { "351nm", "488nm", "514nm", "632.8nm", "914nm", "1152nm", "1444nm" },
                Enumerable.Range(0, lasers.childCount).Select(i => lasers.GetChild(i).GetComponent<DiffractionLaserItem>().Text.text));

            // The laser is set between 0.4 and 0.6 s after the drop, so the log line is absent at
            // first and present 0.2 s later.
            Do("drag LaserItem 100 -160", "wait 0.4");
            Assert.False(Logged("[2b] Set laser A"));
            Do("wait 0.2");
            Assert.True(Logged("[2b] Set laser A"));
            Assert.True(Get<CanvasGroup>("PrepareView").interactable);

            // One second later the bar is full, 182 assets are loaded and the switch is usable;
            // the mounted item sits 300 left of the canvas centre.
            Do("wait 1");
            Assert.Equal(1, Get<Image>("PrepareBar").fillAmount);
            Assert.True(Logged("[2b] finish prepare asset, asset count is 182"));
            Assert.True(Get<Button>("OnOffBtn").interactable);
            Assert.Equal(new Vector2(-300, 0), (Vector2)Obj("LaserItem").transform.position - (Vector2)Obj("DiffractionCanvas").transform.position);
            Assert.Equal(1, Get<CanvasGroup>("PrepareView").alpha, 2);

            // The preparation view stays visible after loading and is hidden within the next 15 s.
            Do("wait 15");
            Assert.Equal(0, Get<CanvasGroup>("PrepareView").alpha, 2);

            // Dragging the laser away while it is on switches the experiment off, sets the picker
            // to -- and returns the item home to (-400, -40).
            Do("click OnOffBtn", "drag LaserItem 0 100");
            Assert.True(Logged("[2b] Uninstall the laser A, so now experiment state is OFF"));
            Assert.False(Get<Button>("OnOffBtn").interactable);
            Assert.Equal("--", Text("PickerValueText"));
            Assert.Equal(new Vector2(-400, -40), Pos("LaserItem"));
        }

        [Fact]
        public void A_laser_dropped_off_the_slot_goes_back()
        {
            // A drop at (50, -50) misses the slot, so the item returns home and no laser is set.
            DoAfterEntry("click DiffractionBtn", "drag LaserItem 50 -50", "wait 1");

            Assert.Equal(new Vector2(-400, -40), Pos("LaserItem"));
            Assert.False(Logged("[2b] Set laser A"));
        }

        [Fact]
        public void The_light_shows_the_pattern_and_its_gray_twin_and_off_shows_black()
        {
            // Toggling with no laser only logs that the state stays False.
            DoAfterEntry("click DiffractionBtn", "press DiffractionView HandleToggleExperimentIsOn");
            Assert.True(Logged("[2b] Click On/Off btn, but not set laser, so experiment state is still False"));

            // With the laser on, after 0.6 s Light2 is full and both images show the 10 cm
            // sprites, the gray twin's name ending in -tiff.
            Do("drag LaserItem 100 -160", "wait 1", "click OnOffBtn", "wait 0.6");
            Assert.Equal(1, Get<Image>("Light2").fillAmount);
            Assert.Equal("351nm-10cm", Sprite("ExperimentImage"));
            Assert.Equal("351nm-10cm-tiff", Sprite("ExperimentGrayImage"));

            // Off removes the sprite, blacks the image and empties Light1.
            Do("click OnOffBtn");
            Assert.Null(Sprite("ExperimentImage"));
            Assert.Equal(Color.black, Get<Image>("ExperimentImage").color);
            Assert.Equal(0, Get<Image>("Light1").fillAmount);
        }

        /// <summary>
        /// Rows cover the middle, both ends and a point just inside. 400 reaches 100 cm and hides
        /// the right arrow; -10 stops at 10 cm and hides the left one; 2 also gives 10 cm but keeps
        /// both arrows.
        /// </summary>
        [Theory]
        [InlineData(150, "55.00 cm", true, true)]
        [InlineData(400, "100.00 cm", true, false)]
        [InlineData(-10, "10.00 cm", false, true)]
        [InlineData(2, "10.00 cm", true, true)]
        public void The_screen_distance_follows_the_screen(float x, string text, bool left, bool right)
        {
            Mount();
            Do("click OnOffBtn", "drag Screen " + x + " 0");

            Assert.Equal(text, Get<TextMeshProUGUI>("ScreenDistanceText").text);
            // The sprite name uses the whole centimetres: "55.00 cm" gives 351nm-55cm.
            Assert.Equal("351nm-" + text.Split('.')[0] + "cm", Sprite("ExperimentImage"));
            Assert.Equal(left, Obj("ScreenLeftArrow").activeSelf);
            Assert.Equal(right, Obj("ScreenRightArrow").activeSelf);
        }

        [Fact]
        public void Pressing_on_the_picture_reads_the_position_and_intensity()
        {
            Mount();
            Do("click OnOffBtn");
            // An 8x8 white texture with one grey pixel at (4, 2) replaces the sprite, so the
            // picked value is known.
            var texture = new Texture2D(8, 8, Color.white);
            texture.SetPixel(4, 2, new Color(0.5f, 0.5f, 0.5f));
            Get<Image>("ExperimentGrayImage").sprite = new Sprite("test", texture);

            // 10 right and 20 down of the centre of a 100-wide picture: pixel (4.8, 2.4) of 8.
            Do("mouse ExperimentGrayImage 10 -20");
            Assert.Equal("2.00", Text("PickerXText"));
            Assert.Equal("-4.00", Text("PickerYText"));
            Assert.Equal("2.75", Text("PickerValueText"));
            Assert.True(Obj("PickerSpot").activeSelf);

            // Key presses move the picked point: a short UpArrow moves Y by 0.20 and a longer
            // RightArrow moves X by 0.60, landing where the value is 5.50, twice the grey pixel's
            // 2.75.
            Do("key UpArrow 0.02", "key RightArrow 0.3");
            Assert.Equal("-3.80", Text("PickerYText"));
            Assert.Equal("2.60", Text("PickerXText"));
            Assert.Equal("5.50", Text("PickerValueText"));

            // Off resets the readout to --.
            Do("click OnOffBtn");
            Assert.Equal("--", Text("PickerXText"));
        }

        [Fact]
        public void A_press_elsewhere_fixes_no_picture()
        {
            Mount();
            // The press lands on ExperimentImage rather than its gray twin, so no picture is fixed
            // and the value text stays empty instead of --.
            Do("click OnOffBtn", "mouse ExperimentImage 0 0", "key UpArrow 0.3");

            Assert.Null(Get<DiffractionTextureColorPicker>("ColorPicker").HitUIObject);
            Assert.Equal("", Text("PickerValueText"));
        }

        [Fact]
        public void The_image_and_debug_panels_toggle()
        {
            // One click each hides the image panel and shows the debug panel; a second click on
            // each swaps them back.
            DoAfterEntry("click DiffractionBtn", "click ImageToggleBtn", "click DebugBtn");
            Assert.False(Obj("ImagePanel").activeSelf);
            Assert.True(Obj("DebugPanel").activeSelf);

            Do("click ImageToggleBtn", "click DebugBtn");
            Assert.True(Obj("ImagePanel").activeSelf);
            Assert.False(Obj("DebugPanel").activeSelf);
        }

        [Fact]
        public void The_sample_moves_by_steps_long_presses_and_typed_positions()
        {
            // The 632.8 nm laser on the 2a bench starts with the 900um-900um sample picture at 50
            // cm.
            DoAfterEntry("click Diffraction0Btn", "drag Laser632 100 40", "wait 1", "click OnOffBtn");
            Assert.Equal("632.8nm-50cm-900um-900um", Sprite("ExperimentImage"));

            // The typed 3900 and -2700 take effect on SetBtn and select the 200um-200um picture
            // for both images.
            Do("type PosXField 3900", "type PosYField -2700", "click SetBtn");
            Assert.Equal("3900", Text("PosXText"));
            Assert.Equal("632.8nm-50cm-200um-200um", Sprite("ExperimentImage"));
            Assert.Equal("632.8nm-50cm-200um-200um-tiff", Sprite("ExperimentGrayImage"));

            // One step is 100.
            Do("click XPlusBtn");
            Assert.Equal("4000", Text("PosXText"));

            // A long press repeats after 30 fixed steps, then every 6: four times in 50.
            Do("down YPlusBtn", "wait 1", "up YPlusBtn");
            Assert.Equal("-2300", Text("PosYText"));
            Assert.Equal("632.8nm-50cm-300um-600um", Sprite("ExperimentImage"));

            // Typed values beyond ±5000 are clamped, and a further step at 5000 stays there.
            Do("type PosXField 9000", "type PosYField -9000", "click SetBtn");
            Assert.Equal("5000", Text("PosXText"));
            Assert.Equal("-5000", Text("PosYText"));
            Assert.Equal("632.8nm-50cm-900um-900um", Sprite("ExperimentImage"));

            Do("click XPlusBtn");
            Assert.Equal("5000", Text("PosXText"));
        }

        [Fact]
        public void The_movable_sample_bench_mounts_lights_and_reads_as_the_other()
        {
            // Without a laser the switch is not usable, so this click does nothing.
            DoAfterEntry("click Diffraction0Btn", "click OnOffBtn");
            Assert.False(Get<Button>("OnOffBtn").interactable);

            // This bench loads 200 assets.
            Do("drag Laser632 100 40", "wait 1");
            Assert.True(Logged("[2a] finish prepare asset, asset count is 200"));

            // At the centre of the gray image the picker reads X 0.00 and value 5.50.
            Do("click OnOffBtn", "wait 0.6", "mouse ExperimentGrayImage 0 0");
            Assert.Equal(1, Get<Image>("Light2").fillAmount);
            Assert.Equal("632.8nm-50cm-900um-900um-tiff", Sprite("ExperimentGrayImage"));
            Assert.Equal("0.00", Text("PickerXText"));
            Assert.Equal("5.50", Text("PickerValueText"));

            // Removing the laser logs its index 4 and clears the picture.
            Do("drag Laser632 0 100");
            Assert.True(Logged("[2a] Uninstall the laser 4, so now experiment state is OFF"));
            Assert.Null(Sprite("ExperimentImage"));
        }
    }
}

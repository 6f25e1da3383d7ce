/*
 * Draws a runtime GUI panel for inspecting and editing the post-processing profile of a
 * PostProcessVolume found in the scene. DoStart and the Refresh button both look up a volume and
 * cache its profile. Each call to PrintWindow then shows either an error or a scroll view of
 * collapsible effect sections. Each section fetches its effect from the cached profile and writes
 * slider, toggle and text-field edits directly back into that effect's parameters.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class PostProcessV2Window : BaseWindow
	{
		/// <summary>
		/// Scroll position must persist between GUI passes, because BeginScrollView takes the
		/// previous position and returns the updated one.
		/// </summary>
		Vector2 scroll;
		/// <summary>
		/// Both stay null until Refresh finds a volume; PrintWindow checks them before any section
		/// dereferences profile.
		/// </summary>
		PostProcessVolume volume;
		PostProcessProfile profile;

		/// <summary>
		/// Fold-out flags start false, so every section begins collapsed; Refresh does not reset
		/// them.
		/// </summary>
		bool printAmbientOcc;
		bool printBloom;
		bool printColorGrading;
		bool printScreenSpaceReflection;
		bool printDepthOfField;
		bool printMotionBlur;

        protected override Vector2 WindowSize() {
			return new Vector2(350, 450);
		}

        protected override void DoStart(){
			Refresh();
		}

		protected override void PrintWindow()
		{
			// The section methods call profile.GetSetting without their own null check, so this
			// guard must come first.
			if(volume == null || profile == null) {
				PrintError();
				PrintRefresh();
				return;
			}

			// Only the sections scroll; the Refresh button is drawn after EndScrollView so it
			// stays below them.
			scroll = GUILayout.BeginScrollView(scroll);
			
			PrintAmbientOcc();
			PrintBloom();
			PrintColorGrading();
			PrintScreenSpaceReflection();
			PrintDepthOfField();
			PrintMotionBlur();

			GUILayout.EndScrollView();
			PrintRefresh();
		}

		void PrintRefresh() {
			// Every Begin call in this class is paired with its End call, as the GUILayout API
			// requires.
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Refresh")) { Refresh(); }
			GUILayout.EndHorizontal();
		}

		void Refresh() {
			// Picks one volume in the scene, or null if there is none.
			volume = GameObject.FindObjectOfType<PostProcessVolume>();
			profile = volume != null ? volume.profile : null;
		}

		/// <summary>
		/// Returns the parsed number when the text is a valid float, and otherwise the current
		/// value, so empty or half-typed input such as "-" leaves the parameter unchanged; "2.5"
		/// gives 2.5, while "abc" with current 1.2 gives 1.2.
		/// </summary>
		float ParseField(string text, float current) {
			float parsed;
			return float.TryParse(text, out parsed) ? parsed : current;
		}

		void PrintAmbientOcc() {
			// The header button is drawn even when collapsed; a click flips the flag.
			if(GUILayout.Button("Ambient Occlusion")) { printAmbientOcc = !printAmbientOcc; }
			if (!printAmbientOcc) { return; }

			var effect = profile.GetSetting<AmbientOcclusion>();
			// If the profile lacks this effect, only the header button appears.
			if (effect == null) { return; }

			GUILayout.BeginVertical(GUI.skin.box);
			GUILayout.BeginHorizontal();
			effect.enabled.value = GUILayout.Toggle(effect.enabled.value, "Enabled");
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label("Intensity");
			// The slider writes first, and the text field below then displays the result.
			effect.intensity.value = GUILayout.HorizontalSlider(effect.intensity.value, 0f, 4f);
            // "#.##" shows at most two decimals and no leading zero, so 0.5 shows as ".5". A value
            // of 0 shows as an empty string, which fails to parse, so ParseField keeps the value.
            // Because the field is reparsed on every pass, a value of 1.257 is shown as "1.26" and
            // stored back as 1.26.
            effect.intensity.value = ParseField(GUILayout.TextField(effect.intensity.value.ToString("#.##")), effect.intensity.value);
            GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label("Thickness Modifier");
			effect.thicknessModifier.value = GUILayout.HorizontalSlider(effect.thicknessModifier.value, 1f, 10f);
            effect.thicknessModifier.value = ParseField(GUILayout.TextField(effect.thicknessModifier.value.ToString("#.##")), effect.thicknessModifier.value);
            GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}

		void PrintBloom() {
            if(GUILayout.Button("Bloom")) { printBloom = !printBloom; }
            if(!printBloom) { return; }

            // The same pattern as the ambient occlusion section, with both sliders spanning 0 to
            // 10.
            var effect = profile.GetSetting<Bloom>();
            if (effect == null) { return; }

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal();
            effect.enabled.value = GUILayout.Toggle(effect.enabled.value, "Enabled");
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Intensity");
            effect.intensity.value = GUILayout.HorizontalSlider(effect.intensity.value, 0f, 10f);
            effect.intensity.value = ParseField(GUILayout.TextField(effect.intensity.value.ToString("#.##")), effect.intensity.value);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Threshold ");
            effect.threshold.value = GUILayout.HorizontalSlider(effect.threshold.value, 0f, 10f);
            effect.threshold.value = ParseField(GUILayout.TextField(effect.threshold.value.ToString("#.##")), effect.threshold.value);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        void PrintColorGrading()
        {
            if (GUILayout.Button("Color Grading")) { printColorGrading = !printColorGrading; }
            if (!printColorGrading) { return; }

            var effect = profile.GetSetting<ColorGrading>();
            if (effect == null) { return; }

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal();
            effect.enabled.value = GUILayout.Toggle(effect.enabled.value, "Enabled");
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Temperature");
            // Temperature, saturation and contrast sliders span -100 to 100, and post-exposure
            // spans -5 to 5.
            effect.temperature.value = GUILayout.HorizontalSlider(effect.temperature.value, -100f, 100f);
            effect.temperature.value = ParseField(GUILayout.TextField(effect.temperature.value.ToString("#.##")), effect.temperature.value);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Post-exposure (EV)");
            effect.postExposure.value = GUILayout.HorizontalSlider(effect.postExposure.value, -5f, 5f);
            effect.postExposure.value = ParseField(GUILayout.TextField(effect.postExposure.value.ToString("#.##")), effect.postExposure.value);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Saturation");
            effect.saturation.value = GUILayout.HorizontalSlider(effect.saturation.value, -100f, 100f);
            effect.saturation.value = ParseField(GUILayout.TextField(effect.saturation.value.ToString("#.##")), effect.saturation.value);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Contrast");
            effect.contrast.value = GUILayout.HorizontalSlider(effect.contrast.value, -100f, 100f);
            effect.contrast.value = ParseField(GUILayout.TextField(effect.contrast.value.ToString("#.##")), effect.contrast.value);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        void PrintScreenSpaceReflection()
        {
            if(GUILayout.Button("Screen Space Reflection")) { printScreenSpaceReflection = !printScreenSpaceReflection; }
            if(!printScreenSpaceReflection) { return; }

            // This section, depth of field and motion blur expose only the enabled toggle.
            var effect = profile.GetSetting<ScreenSpaceReflections>();
            if (effect == null) { return; }

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal();
            effect.enabled.value = GUILayout.Toggle(effect.enabled.value, "Enabled");
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        void PrintDepthOfField()
        {
            if(GUILayout.Button("Depth Of Field")) { printDepthOfField = !printDepthOfField; }
            if (!printDepthOfField) { return; }

            var effect = profile.GetSetting<DepthOfField>();
            if (effect == null) { return; }

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal();
            effect.enabled.value = GUILayout.Toggle(effect.enabled.value, "Enabled");
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        void PrintMotionBlur()
        {
            if(GUILayout.Button("Motion Blur")) { printMotionBlur = !printMotionBlur; }
            if (!printMotionBlur) { return; }

            var effect = profile.GetSetting<MotionBlur>();
            if (effect == null) { return; }

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal();
            effect.enabled.value = GUILayout.Toggle(effect.enabled.value, "Enabled");
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Shown in place of the sections whenever no volume or profile is cached; PrintWindow
        /// draws the Refresh button after it so the lookup can be retried.
        /// </summary>
        void PrintError()
		{
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
			GUILayout.Label("Profile not found!");
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
	}
}

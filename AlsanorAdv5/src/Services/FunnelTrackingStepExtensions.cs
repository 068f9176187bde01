/*
 * Maps each FunnelTrackingStep to a step number and a description for funnel tracking, using the
 * enum's integer value as a position in one table of name and number pairs. GetStepByIndex moves
 * through the enum by integer offset, which matches walking the table row by row.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
	public static class FunnelTrackingStepExtensions
	{
		/// <summary>
		/// Row n belongs to the enum value whose integer is n, so inserting or reordering rows
		/// re-labels every later step. Numbers rise strictly from 10 to 660, mostly in tens, with
		/// 215 and 411 to 413 placed between neighbours; row 5, for example, is june_intro_dialog_2
		/// with 60. Any value outside the 57 rows, 0 to 56, throws IndexOutOfRangeException.
		/// </summary>
		static KeyValuePair<string, int>[] FunnelStepsData = new KeyValuePair<string, int>[]
		{
			new KeyValuePair<string, int>("game_started", 10),
			new KeyValuePair<string, int>("end_loading_screen", 20),
			new KeyValuePair<string, int>("start_video", 30),
			new KeyValuePair<string, int>("end_video", 40),
			new KeyValuePair<string, int>("june_intro_dialog_1", 50),
			new KeyValuePair<string, int>("june_intro_dialog_2", 60),
			new KeyValuePair<string, int>("june_intro_dialog_3", 70),
			new KeyValuePair<string, int>("june_intro_dialog_4", 80),
			new KeyValuePair<string, int>("june_intro_dialog_5", 90),
			new KeyValuePair<string, int>("start_loading_screen_2", 100),
			new KeyValuePair<string, int>("end_loading_screen_2", 110),
			new KeyValuePair<string, int>("june_mansion_dialog_1", 120),
			new KeyValuePair<string, int>("june_mansion_dialog_2", 130),
			new KeyValuePair<string, int>("first_ho_scene_start", 140),
			new KeyValuePair<string, int>("first_ho_scene_end", 150),
			new KeyValuePair<string, int>("first_clue", 160),
			new KeyValuePair<string, int>("june_talbot_dialog_1", 170),
			new KeyValuePair<string, int>("june_talbot_dialog_2", 180),
			new KeyValuePair<string, int>("june_talbot_dialog_3", 190),
			new KeyValuePair<string, int>("june_talbot_dialog_4", 200),
			new KeyValuePair<string, int>("eor_animation_start", 210),
			new KeyValuePair<string, int>("eor_animation_skip", 215),
			new KeyValuePair<string, int>("eor_animation_end", 220),
			new KeyValuePair<string, int>("first_star_box", 230),
			new KeyValuePair<string, int>("go_to_island", 240),
			new KeyValuePair<string, int>("end_loading_screen_3", 250),
			new KeyValuePair<string, int>("island_opened", 260),
			new KeyValuePair<string, int>("shop_opened", 270),
			new KeyValuePair<string, int>("buy_chairs", 280),
			new KeyValuePair<string, int>("place_chairs", 290),
			new KeyValuePair<string, int>("fade_to_black", 300),
			new KeyValuePair<string, int>("second_june_talbot_dialog_1", 310),
			new KeyValuePair<string, int>("second_june_talbot_dialog_2", 320),
			new KeyValuePair<string, int>("second_june_talbot_dialog_3", 330),
			new KeyValuePair<string, int>("second_june_talbot_dialog_4", 340),
			new KeyValuePair<string, int>("wait_chairs", 350),
			new KeyValuePair<string, int>("finish_chairs", 360),
			new KeyValuePair<string, int>("june_level_up", 370),
			new KeyValuePair<string, int>("close_level_up_popup", 380),
			new KeyValuePair<string, int>("scene_browser_opened", 390),
			new KeyValuePair<string, int>("second_ho_scene_end", 400),
			new KeyValuePair<string, int>("upgrade_estate_1", 410),
			new KeyValuePair<string, int>("upgrade_estate_2_main_screen", 411),
			new KeyValuePair<string, int>("upgrade_estate_3_timer", 412),
			new KeyValuePair<string, int>("upgrade_estate_4_complete", 413),
			new KeyValuePair<string, int>("third_ho_scene_unlock", 420),
			new KeyValuePair<string, int>("third_ho_scene_end", 440),
			new KeyValuePair<string, int>("fourth_ho_scene_unlock", 460),
			new KeyValuePair<string, int>("fourth_ho_scene_end", 480),
			new KeyValuePair<string, int>("fifth_ho_scene_unlock", 500),
			new KeyValuePair<string, int>("fifth_ho_scene_end", 520),
			new KeyValuePair<string, int>("first_adv_scene_unlock", 540),
			new KeyValuePair<string, int>("first_adv_scene_end", 560),
			new KeyValuePair<string, int>("sixth_ho_scene_unlock", 580),
			new KeyValuePair<string, int>("sixth_ho_scene_end", 600),
			new KeyValuePair<string, int>("journal_opened", 640),
			new KeyValuePair<string, int>("journal_continue", 660),
		};
		/// <summary>
		/// Both lookups read the same row, Value for the number and Key for the description.
		/// </summary>
		public static int GetStepNumber(this FunnelTrackingStep step) { return FunnelStepsData[(int) step].Value; }
		public static string GetStepDescription(this FunnelTrackingStep step) { return FunnelStepsData[(int) step].Key; }
		/// <summary>
		/// The step argument is the starting point: the result is its integer plus index, cast back
		/// with no range check. Starting from the step whose row is end_video (integer 3) with
		/// index 2 gives integer 5, whose GetStepNumber is 60. A negative or too large sum yields
		/// an undefined enum value that makes the two lookups above throw.
		/// </summary>
		public static FunnelTrackingStep GetStepByIndex(this FunnelTrackingStep step, int index) { return (FunnelTrackingStep) ((int) step + index); }
	}
}

/*
 * Holds the string names used by the analytics calls. AnalyticsEvent supplies event names,
 * AnalyticsAttribute supplies attribute keys, and AnalyticsValue supplies attribute values,
 * grouped by the existing section comments. Callers pass these strings to Analytics.TagEvent,
 * TagEventWithOneAttribute or TagEventWithAttributes. Those methods send the strings unchanged to
 * the analytics library and, when DISPLAY_ANALYTICS is on, echo them in the onscreen box. Reports
 * see each field's string value, never its field name, and in several places the two differ.
 */
using UnityEngine;

/// <summary>
/// Attribute keys, used as dictionary keys beside an event. In a dictionary built for
/// TagEventWithAttributes each key may appear once, because Dictionary.Add throws ArgumentException
/// on a repeated key while the indexer silently overwrites it. These are plain static fields rather
/// than const or readonly, so an assignment at runtime would change the string every later tag
/// sends.
/// </summary>
public class AnalyticsAttribute  {

	/// <summary>
	/// For example, TagEventWithOneAttribute(AnalyticsEvent.mode_selected, AnalyticsAttribute.mode,
	/// AnalyticsValue.drive) sends mode_selected with the single pair mode to drive, and with
	/// DISPLAY_ANALYTICS on the box reads "mode_selected - mode - drive".
	/// </summary>
	public static string mode = "mode";
	
	public static string time = "time";
	
	public static string button = "button";
	
	public static string expressions = "expressions";
	
	public static string time_spent = "time_spent";
	
	public static string block_type = "block_type";
	
	public static string block = "block";
	
	public static string connected = "connected";

	public static string type = "type"; 

	public static string piece = "piece";

	public static string level = "level";
	
	public static string count = "count";

	public static string tries = "tries";
	
	/// <summary>
	/// Its text matches AnalyticsValue.character, so the only difference between the two is whether
	/// the string is passed as a key or as a value.
	/// </summary>
	public static string character = "character";
}

/// <summary>
/// Event names, the first argument to every Tag method. Changing a value here reports under a new
/// event name from then on. Renaming only the field changes nothing that is sent.
/// </summary>
public class AnalyticsEvent  {

	public static string first_mode_selected = "first_mode_selected";

	public static string mode_selected = "mode_selected";
	
	public static string buy_link_selected = "buy_link_selected";
	
	public static string buy_flow = "buy_flow";
	
	public static string toy_not_detected_appears = "toy_not_detected_appears";
	
	public static string mute_selected = "mute_selected";
	
	public static string privacy_policy_selected = "privacy_policy_selected";

	public static string ralrelia_site_selected = "ralrelia_site_selected";
	
	public static string settings_help_selected = "settings_help_selected";
	
	public static string ble_connected_at_launch = "ble_connected_at_launch";
	
	public static string ble_connected_post_launch = "ble_connected_post_launch";
	
	/// <summary>
	/// The field says 1st, but the string sent is time_until_connected_with_toy_first_time, so
	/// search reports by the value.
	/// </summary>
	public static string time_until_connected_with_toy_1st_time = "time_until_connected_with_toy_first_time" ; 

	public static string play_without_toy_selected = "play_without_toy_selected";
	
	public static string pairing_flow = "pairing_flow";

	public static string time_until_play_without_toy_selected = "time_until_play_without_toy_selected";
	
	public static string drive_expressions_selected = "drive_expressions_selected";
	
	public static string drive_help_selected = "drive_help_selected";
	
	public static string time_spent_in_drive = "time_spent_in_drive";
	
	public static string programming_block_type_used = "programming_block_type_used";
	
	public static string programming_block_used = "programming_block_used";
	
	public static string sent_to_toy_selected = "sent_to_toy_selected";
	
	public static string preview_selected = "preview_selected";
	
	public static string save_selected = "save_selected";
	
	public static string clear_selected = "clear_selected";
	
	public static string open_saved_program_selected = "open_saved_program_selected";
	
	public static string connected_when_preview_selected = "connected_when_preview_selected";
	
	public static string programming_help = "programming_help";
	
	public static string time_spent_in_programming = "time_spent_in_programming";
	
	public static string mission_succeeded = "mission_succeeded";
	
	public static string mission_failed = "mission_failed";
	
	/// <summary>
	/// The field name drops an underscore that the sent value keeps: mission_exit_early.
	/// </summary>
	public static string mission_exitearly = "mission_exit_early";
	
	public static string mission_failure_type = "mission_failure_type";
	
	public static string all_missions_completed = "all_missions_completed";
	
	public static string connected_when_mission_completed = "connected_when_mission_completed";
	
	public static string death_star_piece_selected = "death_star_piece_selected";

	public static string mission_help = "mission_help";
	
	public static string time_spent_in_missions = "time_spent_in_missions";
	
	/// <summary>
	/// The level field names run the digit on, but the values insert an underscore, e.g.
	/// minigame_level1 sends minigame_level_1.
	/// </summary>
	public static string minigame_level1 = "minigame_level_1";

	public static string minigame_level2 = "minigame_level_2";
	
	public static string minigame_level3 = "minigame_level_3";
	
	public static string minigame_skipped = "minigame_skipped";
	
	public static string minigame_help = "minigame_help";
	
	public static string time_spent_in_minigame = "time_spent_in_minigame";
	
	public static string character_in_gallery_selected = "character_in_gallery_selected";
	
	public static string time_spent_in_gallery = "time_spent_in_gallery";
}

/// <summary>
/// Attribute values. A string can appear in more than one group here, and some repeat key text from
/// AnalyticsAttribute, so a value alone doesn't show which attribute it was sent under.
/// </summary>
public class AnalyticsValue  {

	// Modes
	
	public static string drive = "drive";
	
	public static string programming = "programming";
	
	public static string missions = "missions";
	
	public static string gallery = "gallery";
	
	public static string settings = "settings";
	
	public static string buy_toy = "buy_toy";

	// Staged App Paths

	public static string main_menu = "main_menu";

	/// <summary>
	/// These values embed "_-_" as a separator. The display string built by
	/// TagEventWithOneAttribute joins its parts with " - " (with spaces), so in the box, e.g.
	/// "buy_flow - x - step_1_-_ad_close_button", the two separators stay distinguishable.
	/// </summary>
	public static string step1_ad_close_button = "step_1_-_ad_close_button";
	
	public static string step2_birthdate_cancel_button = "step_2_-_birthdate_cancel_button";
	
	public static string step3_leave_cancel_button = "step_3_-_leave_cancel_button";

	public static string continued_to_website = "continued_to_website";
	
	public static string hold_device_near_help = "hold_device_near_-_help";
	
	public static string hold_device_near_play_wo_toy = "hold_device_near_-_play_without_toy";
	
	public static string r2d2_not_detected_help = "r2d2_not_detected_-_help";

	public static string r2d2_not_detected_play_wo_toy = "r2d2_not_detected_-_play_without_toy";
	
	public static string r2d2_not_detected_connect_to_toy = "r2d2_not_detected_-_connect_to_toy";

	// Range Values

	public static string zero_to_five_seconds = "0-5_seconds";
	
	/// <summary>
	/// Neighbouring buckets share a boundary: 5 seconds ends zero_to_five_seconds and starts this
	/// one. The code that picks a bucket decides where an exact 5 lands, because these strings
	/// carry no rule.
	/// </summary>
	public static string five_to_ten_seconds = "5-10_seconds";
	
	public static string ten_to_thirty_seconds = "10-30_seconds";
	
	public static string thirty_to_sixty_seconds = "30-60_seconds";
	
	public static string one_to_five_minutes = "1-5_minutes";
	
	public static string five_to_ten_minutes = "5-10_minutes";
	
	/// <summary>
	/// Sends the same text, "&gt;10_minutes", as more_than_ten_mins further down, so reports can't
	/// tell which of the two fields was used.
	/// </summary>
	public static string more_than_ten_minutes = ">10_minutes";

	/// <summary>
	/// A second, coarser duration scale running from minutes to over a year. Its labels are spelled
	/// differently from the seconds scale above, e.g. mins rather than minutes.
	/// </summary>
	public static string zero_to_five_minutes = "0-5_mins";

	public static string five_to_thirty_mins = "5-30_mins";
	
	/// <summary>
	/// Sent exactly as written, including the space before day, while its neighbours use
	/// underscores only.
	/// </summary>
	public static string thirty_mins_to_one_day = "30mins_-_1 day";
	
	public static string one_day_to_one_week = "1day_-_1week";
	
	public static string one_to_two_weeks = "1week_-_2weeks";
	
	public static string two_weeks_to_one_month = "2weeks_-_1month";
	
	public static string one_to_three_months = "1month_-_3months";
	
	public static string three_to_six_months = "3months_-_6months";
	
	public static string six_months_to_one_year = "6months_-_1_year";
	
	public static string more_than_one_year = ">1_year";
	
	public static string happy = "happy";
	
	public static string sad = "sad";
	
	public static string surprise = "surprise";
	
	public static string dance = "dance";
	
	public static string laughing = "laughing";
	
	public static string affection = "affection";
	
	public static string talk = "talk";

	public static string afraid = "afraid";
	
	
	
	/// <summary>
	/// A third time scale using "_-_" separators. Up to a minute its ranges start at 0, 11 and 31
	/// seconds, so a whole number of seconds fits one bucket: 10 goes to zero_to_ten_seconds and 11
	/// to eleven_to_thirty_seconds. From one minute up the boundaries are shared again, e.g. 3
	/// minutes ends one_to_three_mins and starts three_to_five_mins.
	/// </summary>
	public static string zero_to_ten_seconds = "0_-_10_seconds";
	
	public static string eleven_to_thirty_seconds = "11_-_30_seconds";
	
	public static string thirtyone_to_sixty_seconds = "31_-_60_seconds";

	public static string one_to_three_mins = "1_-_3_minutes";

	public static string three_to_five_mins = "3_-_5_minutes";

	public static string five_to_ten_mins = "5_-_10_minutes";

	public static string more_than_ten_mins = ">10_minutes";

	/// <summary>
	/// Together with more_than_thirty_mins this splits the durations that more_than_ten_mins also
	/// covers, so a caller must choose one of the two schemes for anything over ten minutes.
	/// </summary>
	public static string ten_to_thirty_mins = "10_-_30_minutes";

	public static string more_than_thirty_mins = ">30_minutes";

	// Types

	public static string movement = "movement";
	
	public static string expression = "expression";

	public static string unlockable = "unlockable";
	
	public static string character = "character";

	public static string loop = "loop";  

	// Individual Blocks

	public static string interrupt = "interrupt"; 
	
	public static string forward = "forward";

	public static string backward = "backward";

	public static string turn_right = "turn_right";

	public static string turn_left = "turn_left";
	
	public static string shuffle_in_place = "shuffle_in_place";
	
	public static string shuffle_forward = "shuffle_forward";

	public static string shuffle_backward = "shuffle_backward";
	
	public static string head_turn_right = "head_turn_right";
	
	public static string head_turn_left = "head_turn_left";
	
	public static string delay = "delay";
	
	public static string music = "music";
	
	public static string light_change = "light_change";
	
	public static string light_flash = "light_flash";
	
	public static string system_overload = "system_overload";
	
	public static string scanner = "scanner";
	
	public static string processor_meltdown = "processor_meltdown";
	
	public static string escape = "escape";
	
	public static string data_probe = "data_probe";
	
	public static string celebratory_dance = "celebratory_dance";
	
	public static string alarm = "alarm";

	// Characters
	
	public static string BB8 = "BB8";
	
	public static string C3PO = "C3PO";
	
	public static string luke = "luke";
	
	public static string chewbacca = "chewbacca";
	
	public static string finn = "finn";
	
	public static string han_solo = "han_solo";
	
	public static string darth_vader = "darth_vader";
	
	public static string obi_wan = "obi_wan";
	
	public static string princess_leia = "princess_leia";
	
	public static string kylo_ren = "kylo_ren";
	
	public static string lando = "lando";
	
	public static string jawa = "jawa";
	
	public static string rey = "rey";

	// Flag Triggers

	public static string when_force_detected = "when_force_detected";

	public static string when_object_detected = "when_object_detected";

	public static string when_music_detected = "when_music_detected";

	public static string when_knob_pushed = "when_knob_pushed";

	public static string when_sharp_sound = "when_sharp_sound";

	public static string when_speech_detected = "when_speech_detected";

	public static string when_knob_selected = "when_knob_selected";

	// Connections

	public static string yes = "yes";

	/// <summary>
	/// Plain lowercase text, not booleans: bool.ToString() gives True or False, which would not
	/// match these values.
	/// </summary>
	public static string no = "no";

	// Failures

	public static string missing_or_misplaced = "missing_or_misplaced";

	public static string used_incorrectly = "used_incorrectly";

	public static string not_detected = "not_detected";
	
	public static string too_many_blocks = "too_many_blocks";
	
	public static string unexpected_block = "unexpected_block";

	// Blank, just numbers

	public static string one = "1";

	/// <summary>
	/// Together with one, these are the decimal text of 1 to 40, the same digits int.ToString()
	/// gives for those numbers. There is no field beyond forty.
	/// </summary>
	public static string two = "2";

	public static string three = "3";

	public static string four = "4";

	public static string five = "5";

	public static string six = "6";

	public static string seven = "7";

	public static string eight = "8";

	public static string nine = "9";

	public static string ten = "10";

	public static string eleven = "11";

	public static string twelve = "12";

	public static string thirteen = "13";

	public static string fourteen = "14";

	public static string fifteen = "15";

	public static string sixteen = "16";

	public static string seventeen = "17";

	public static string eighteen = "18";

	public static string nineteen = "19";

	public static string twenty = "20";

	public static string twenty_one = "21";

	public static string twenty_two = "22"; 

	public static string twenty_three = "23";

	public static string twenty_four = "24";

	public static string twenty_five = "25";

	public static string twenty_six = "26";

	public static string twenty_seven = "27";

	public static string twenty_eight = "28";

	public static string twenty_nine = "29";

	public static string thirty = "30";

	public static string thirty_one = "31";

	public static string thirty_two = "32";

	public static string thirty_three = "33";

	public static string thirty_four = "34";

	public static string thirty_five = "35";

	public static string thirty_six = "36";

	public static string thirty_seven = "37";

	public static string thirty_eight = "38";

	public static string thirty_nine = "39";

	public static string forty = "40";

	// Death Star Pieces

	public static string death_star_piece_1 = "(1/8)";

	/// <summary>
	/// Each piece value reads as index over a total of eight, from (1/8) to (8/8), and the
	/// parentheses and slash are part of the sent string.
	/// </summary>
	public static string death_star_piece_2 = "(2/8)";

	public static string death_star_piece_3 = "(3/8)";
	
	public static string death_star_piece_4 = "(4/8)";

	public static string death_star_piece_5 = "(5/8)";

	public static string death_star_piece_6 = "(6/8)";
	
	public static string death_star_piece_7 = "(7/8)";

	public static string death_star_piece_8 = "(8/8)";

	// Success or Failed

	public static string succeed = "succeed";

	public static string failed = "failed";

	public static string exit_early = "exit_early";

	public static string exit_confirmed = "exit_confirmed";
}

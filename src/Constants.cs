/*
 * Holds shared static settings read across the program: developer switches, UI colors, game
 * counts, expression indices, screen-size thresholds and a material color enum. Every member is a
 * public static field rather than a const, so code elsewhere can change any of these values at
 * runtime. Most colors are written as 0–255 channel values divided by 255 to give Unity's 0–1
 * float range.
 */
using UnityEngine;

public class Constants {

	// Dev Tools
	public static bool ENABLE_UNLOCK_MISSIONS = false;
	public static int CONSEC_PRESS_REQD = 4;
	public static float MAX_SEC_EASTER_EGG = 15.0f;
	public static bool IS_ALPHA_BUILD = false;

	// UI Colors
	public static Color RED_NORMAL_FILL = new Color(22.0f/255.0f,26.0f/255.0f,31.0f/255.0f,1.0f);
	public static Color RED_PRESSED_FILL = new Color(69.0f/255.0f,26.0f/255.0f,31.0f/255.0f,1.0f);
	public static Color RED_OUTLINE = new Color(248.0f/255.0f,35.0f/255.0f,47.0f/255.0f,1.0f);
	
	public static Color BLUE_NORMAL_FILL = new Color(28.0f/255.0f,44.0f/255.0f,57.0f/255.0f,0.9019608f);
	public static Color BLUE_OUTLINE = new Color(71.0f/255.0f,215.0f/255.0f,246.0f/255.0f,1.0f);
	public static Color HIGHLIGHT_BLUE_FILL = new Color(71.0f/255.0f,215.0f/255.0f,246.0f/255.0f, 0.39215687f);

	/// <summary>
	/// Uses the same RGB as BLUE_NORMAL_FILL with alpha 0, so it draws fully transparent;
	/// DISABLED_DARK_FILL below keeps that RGB at about half alpha.
	/// </summary>
	public static Color UNSELECTED_DARK_FILL = new Color(28.0f/255.0f,44.0f/255.0f,57.0f/255.0f,0.0f);
	public static Color DISABLED_DARK_FILL = new Color(28.0f/255.0f,44.0f/255.0f,57.0f/255.0f,0.5019608f);
	
	public static Color BLUE_TEXT = new Color(160.0f/255.0f,218.0f/255.0f,1,1);
	public static Color BLUE_TEXT_TMPRO = new Color(60.0f/255.0f,218.0f/255.0f,1f,1);
	public static Color YELLOW_TEXT = new Color(1, 211.0f/255.0f , 105.0f/255.0f,1);
	/// <summary>
	/// Same RGB as YELLOW_TEXT, with only the alpha lowered.
	/// </summary>
	public static Color DISABLED_YELLOW_TEXT = new Color(1, 211.0f/255.0f , 105.0f/255.0f,0.5019608f);
	public static Color RED_TEXT = new Color(1,40.0f/255.0f,42.0f/255.0f,1);
	public static Color BLUE_HIGHLIGHT = new Color(18.0f/255.0f,212.0f/255.0f,243.0f/255.0f, 1);

	public static Color DISABLED_COLOR = new Color(1,1,1,0.5f);

	public static Color NORMAL_BUTTON_PRESSED_COLOR = new Color(122.0f/255.0f,204.0f/255.0f,1.0f,1.0f);
	public static Color YELLOW_BUTTON_PRESSED_COLOR = new Color(255.0f/255.0f, 227.0f/255.0f, 0.0f/255.0f, 0.8588235f);

	// Game Logic
	public static int NUM_LANGUAGES = 19;
	public static int NUM_MISSIONS = 40;
	public static int NUM_DEATH_STAR_PIECES = 8;
	public static int NUM_MINIGAMES = 8;

	public static int MIN_AGE = 13;
	public static string STAR_WARS_WEBSITE = "http://www.product.example";
	public static string PRIVACY_POLICY_WEBSITE = "http://www.toymaker.example/app_esrb_privacy";

	public static int NUM_SAVED_PROGRAMS = 6;
	public static bool USE_ANALYTICS = true;
	public static bool DISPLAY_ANALYTICS = false;

	public static int NUM_EXPRESSIONS = 6;
	/// <summary>
	/// Indices run 0 through 5 with no gaps, so NUM_EXPRESSIONS (6) is one past the last index and
	/// must change with them.
	/// </summary>
	public static int EXPRESSION_HAPPY = 0;
	public static int EXPRESSION_SAD = 1;
	public static int EXPRESSION_SURPRISE = 2;
	public static int EXPRESSION_DANCE = 3;
	public static int EXPRESSION_AFFECTION = 4;
	public static int EXPRESSION_LAUGHING = 5;

	// Screen configuration
	public static float SMALL_SCREEN_SIZE = 5.0f;
	public static float WIDESCREEN = 1.7f;
	public static float TEXT_RESIZE_RATIO = 1.25f;

	/// <summary>
	/// NONE comes first, so the enum's default value 0 means NONE.
	/// </summary>
	public enum MATERIAL_COLOR{NONE, BLUE, WHITE, YELLOW, RED, GREEN, SM_BLUE, SM_WHITE, SM_YELLOW};
}

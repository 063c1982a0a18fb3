/// <summary>
/// Holds the help text for each mission as a static string array of 42 entries, so a mission number
/// from 1 to 41 indexes it directly and index 0 is a single-space placeholder. Each entry joins one
/// or more lines with "+", and each line carries a sprite tag, an indented instruction and a
/// trailing newline; the last entry ends without one. Entries 1 to 10 and 41 contain instructions.
/// Entries 11 through 40 hold only the sprite and an empty indent, so they render a marker with no
/// text. Adding a mission means inserting an entry at its index, because positions map straight to
/// mission numbers.
/// </summary>
public class MissionsText {
	const int NUM_MISSIONS = 41;
	
	public static string[] helpText = {" ",
			 "<sprite=0><indent=10>Move forward.</indent>\n" +
			 "<sprite=0><indent=10>Turn left.</indent>\n",
			 "<sprite=0><indent=10>Make a happy sound.</indent>\n" +
			 "<sprite=0><indent=10>Then move backwards.</indent>\n" +
			 "<sprite=0><indent=10>Then make a sad sound.</indent>\n",
			 "<sprite=0><indent=10>Change the color of the light.</indent>\n" +
			 "<sprite=0><indent=10>Then flash the light 3 times.</indent>\n",
			 "<sprite=0><indent=10>Move forward, make an afraid sound, and flash the light simultaneously.</indent>\n",
			 "<sprite=0><indent=10>Move forward, then turn right.</indent>\n" +
			 "<sprite=0><indent=10>Move backward make a laughing sound and change the color of the light simultaneously.</indent>\n",
			 "<sprite=0><indent=10>Move forward 2 times while flashing the light 4 times.</indent>\n" +
			 "<sprite=0><indent=10>Turn right 2 times. </indent>\n" +
			 "<sprite=0><indent=10>Maximum number of blocks: 3</indent>\n",
			 "<sprite=0><indent=10>Make a surprised sound (using the block shown above).</indent>\n" +
			 "<sprite=0><indent=10>Make a different surprised sound and change the light color at the same time.</indent>\n",
			 "<sprite=0><indent=10>Play music while turning right 2 times and flashing the light 4 times.</indent>\n" +
			 "<sprite=0><indent=10>Move forward 2 times.</indent>\n" +
			 "<sprite=0><indent=10>Make an affectionate sound (with the block above) while changing the color of the light 3 times.</indent>\n",
			 "<sprite=0><indent=10>Rotate the head left.</indent>\n" +
			 "<sprite=0><indent=10>Then rotate the head right. </indent>\n" +
			 "<sprite=0><indent=10>Then move forward 2 times while making music and flashing the light 3 times.</indent>\n",
			 "<sprite=0><indent=10>Make a happy sound while flashing the light 2 times.</indent>\n" +
			 "<sprite=0><indent=10>Use the Data Probe.</indent>\n" + 
			 "<sprite=0><indent=10>Move forward and start making music at the same time.</indent>\n" +
			 "<sprite=0><indent=10>Make a different happy sound while rotating the head left.</indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10></indent>\n",
			 "<sprite=0><indent=10>Repeat the following 2 times: Turn the head right while making a happy sound. Turn the head left. Use the scanner. Shuffle forward 3 times. Turn the head right, turn the head left, turn the head right, turn the head left. Shuffle in place while making an afraid sound and flashing the light 3 times. </indent>\n" +
			 "<sprite=0><indent=10>Then make R2-D2 celebrate! </indent>\n" +
			 "<sprite=0><indent=10>Maximum number of blocks: 13</indent>"
    		};
}

/*
 * Runs a light block either on the toy or as an on-screen preview, as a state machine that Update
 * steps once per frame. In toy mode it subscribes ToyBlockCompleted to the sequence manager's end
 * event and starts one LED sequence, chosen by the current LED color and repeat. It then waits for
 * that event. In preview mode it blinks the action image's CanvasGroup repeat times.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightBlockController : BlockController {

	/// <summary>
	/// SendBLE starts the sequence once; Wait does nothing until the sequence manager's end event
	/// completes the block.
	/// </summary>
	enum SubState {SendBLE, Wait};
	private SubState subState;
	private CanvasGroup cg;
	
	/// <summary>
	/// Rows are indexed by (int)ledColor and columns by repeat-1, with ten entries per row, so
	/// repeat must be 1 to 10; for example, repeat 3 with color value 1 picks the second row, third
	/// entry.
	/// </summary>
	static readonly BLECodes.LEDSequence[][] LightFlashSequences = new BLECodes.LEDSequence[][]{
		new[] {BLECodes.LEDSequence.App_Blk_RdLt_Flash_01, BLECodes.LEDSequence.App_Blk_RdLt_Flash_02, BLECodes.LEDSequence.App_Blk_RdLt_Flash_03, BLECodes.LEDSequence.App_Blk_RdLt_Flash_04, BLECodes.LEDSequence.App_Blk_RdLt_Flash_05, BLECodes.LEDSequence.App_Blk_RdLt_Flash_06, BLECodes.LEDSequence.App_Blk_RdLt_Flash_07, BLECodes.LEDSequence.App_Blk_RdLt_Flash_08, BLECodes.LEDSequence.App_Blk_RdLt_Flash_09, BLECodes.LEDSequence.App_Blk_RdLt_Flash_10},
		new[] {BLECodes.LEDSequence.App_Blk_BluLt_Flash_01, BLECodes.LEDSequence.App_Blk_BluLt_Flash_02, BLECodes.LEDSequence.App_Blk_BluLt_Flash_03, BLECodes.LEDSequence.App_Blk_BluLt_Flash_04, BLECodes.LEDSequence.App_Blk_BluLt_Flash_05, BLECodes.LEDSequence.App_Blk_BluLt_Flash_06, BLECodes.LEDSequence.App_Blk_BluLt_Flash_07, BLECodes.LEDSequence.App_Blk_BluLt_Flash_08, BLECodes.LEDSequence.App_Blk_BluLt_Flash_09, BLECodes.LEDSequence.App_Blk_BluLt_Flash_10}
	};

	static readonly BLECodes.LEDSequence[][] LightChangeSequences = new BLECodes.LEDSequence[][]{
		new[] {BLECodes.LEDSequence.App_Blk_Light_R2B_01, BLECodes.LEDSequence.App_Blk_Light_R2B_02, BLECodes.LEDSequence.App_Blk_Light_R2B_03, BLECodes.LEDSequence.App_Blk_Light_R2B_04, BLECodes.LEDSequence.App_Blk_Light_R2B_05, BLECodes.LEDSequence.App_Blk_Light_R2B_06, BLECodes.LEDSequence.App_Blk_Light_R2B_07, BLECodes.LEDSequence.App_Blk_Light_R2B_08, BLECodes.LEDSequence.App_Blk_Light_R2B_09, BLECodes.LEDSequence.App_Blk_Light_R2B_10},
		new[] {BLECodes.LEDSequence.App_Blk_Light_B2R_01, BLECodes.LEDSequence.App_Blk_Light_B2R_02, BLECodes.LEDSequence.App_Blk_Light_B2R_03, BLECodes.LEDSequence.App_Blk_Light_B2R_04, BLECodes.LEDSequence.App_Blk_Light_B2R_05, BLECodes.LEDSequence.App_Blk_Light_B2R_06, BLECodes.LEDSequence.App_Blk_Light_B2R_07, BLECodes.LEDSequence.App_Blk_Light_B2R_08, BLECodes.LEDSequence.App_Blk_Light_B2R_09, BLECodes.LEDSequence.App_Blk_Light_B2R_10}
	};


	void Start()
	{
		// StopBlock checks cg for null, but PreviewRun uses it directly.
		cg = actionImage.GetComponent<CanvasGroup>();
	}

	void Update () {

		// While paused, nothing advances, and the preview timer does not grow.
		if(isPaused) return;

		switch(state){
			case BlockState.Idle:
			break;
		
			case BlockState.ToyInit:
			subState = SubState.SendBLE;
			state = BlockState.ToyRun;
			break;
			
			case BlockState.ToyRun:
			switch(subState){
				case SubState.SendBLE:
					sequenceManager.OnSequencesAndPlaylistsEnded += ToyBlockCompleted; //Subscribe to this event so we get notified once the block is done
					if(blockID == BlockID.ExpLightChange){
						sequenceManager.StartSequence(LightChangeSequences[(int)programController.ledColor][repeat-1]);
						// Only an odd repeat flips the stored color; for example, repeat 3
						// starting red leaves ledColor blue, while repeat 2 leaves it red.
						if(repeat % 2 == 1){
							if(programController.ledColor == BLECodes.LED_COLOR.BLUE){
								programController.ledColor = BLECodes.LED_COLOR.RED;
							}
							else{
								programController.ledColor = BLECodes.LED_COLOR.BLUE;
							}
						}
					}
					else{
						sequenceManager.StartSequence(LightFlashSequences[(int)programController.ledColor][repeat-1]);
						// Flash blocks add a second handler, so the LED color is set again when
						// the sequence ends.
						sequenceManager.OnSequencesAndPlaylistsEnded += WhenLightFlashSequenceEnds;
					}
					subState = SubState.Wait;
				break;
			
				case SubState.Wait:
				break;
			}
			break;
			
			case BlockState.PreviewInit:
			repeatCount = 0;
			timer = 0;
			state = BlockState.PreviewRun;
			break;
			
			
			case BlockState.PreviewRun:
			timer += Time.deltaTime;
			// Each 0.5 s phase toggles alpha, and a step from 0 back to 1 counts one blink; repeat
			// 2 therefore ends after about 2 s.
			if(timer > 0.5f){
				timer = 0;
				if(Mathf.Approximately(cg.alpha, 1.0f)){
					cg.alpha = 0;
				}else{
					cg.alpha = 1.0f;
					repeatCount++;
					if(repeatCount == repeat){
						state = BlockState.End;
					}
				}
			}
			break;
			
			case BlockState.End:
			break;
		}
	}
	
	public override void StopBlock(){
		ToyBlockCompleted();
		
		// Restores full alpha so that a stopped preview doesn't leave the image hidden.
		if(cg != null) cg.alpha = 1.0f;
	}
	
	public void WhenLightFlashSequenceEnds() {
		// Removes itself first, so later sequence ends don't set the color again.
		sequenceManager.OnSequencesAndPlaylistsEnded -= WhenLightFlashSequenceEnds; //Unsubscribe to this event 
		MonoSingleton<BLEManager>.Instance.SetLEDColor(programController.ledColor);
	}
}

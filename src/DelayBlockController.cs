/*
 * Runs a delay block. Either init state zeroes the timer and starts it; unpaused frame time then
 * accumulates until it exceeds repeat seconds, and the block switches to End.
 */
using UnityEngine;

public class DelayBlockController : BlockController
{
	private void Update()
	{
		if (this.isPaused)
			return;

		switch (this.state)
		{
			case BlockState.Idle:
				break;

			case BlockState.ToyInit:
			case BlockState.PreviewInit:
				this.timer = 0;
				this.state = BlockState.ToyRun;
				break;

			case BlockState.ToyRun:
				this.timer += Time.deltaTime;
				// The test is strictly greater than, so with repeat 2 the block ends on the first
				// frame the total passes 2.0.
				if (this.timer > this.repeat)
				{
					this.state = BlockState.End;
				}
				break;
			
			case BlockState.End:
				break;
		}
	}
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AnchorsScrollviewContent : MonoBehaviour {

	public GameObject contentPrefab;					// block button

	private void Start() {
        // a workaround for issue with the Mission scenes periodically misplacing its Content's children
        int blocksCount = GameManager.Instance.isMissionMode ? 36 : 48;

        for (int i = 1; i <= blocksCount; i++) { 
			GameObject content = (GameObject) Instantiate(contentPrefab);			// create and setup block button
			content.transform.SetParent(transform);
            content.transform.localScale = new Vector3(1, 1, 1);

            Block block = GameManager.Instance.GetBlockInfo((BlockID)i);
            GameObject sample = content.transform.GetChild(0).gameObject;

            // set block button image
            sample.GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/" + block.iconImageName);

            // setup button
            Button button = sample.GetComponent<Button>();
            // Outside mission mode, blocks 1 to 29 stay usable whatever their availability flag
            // says.
            if (!GameManager.Instance.isMissionMode && i <= 29)                    // if demo mode
                button.interactable = true;
            else
                button.interactable = block.isAvailable;                                      // otherwise use block availability
			// Disabled blocks lose DragMe, so they cannot be dragged into a program.
			if (!button.interactable)							// remove drag script from all disabled Blocks
				Destroy(content.GetComponent<DragMe>());
			else 
                content.transform.GetComponent<DragMe>().SetDraggedBlock((BlockID)i, block.type);

            if (block.type == BlockType.When || block.type == BlockType.Loop)
                content.GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/CodeBlock_MenuPanel_When");
		}
	}
}

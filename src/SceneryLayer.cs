using UnityEngine;

/// <summary>
/// One scrolling strip of a level. Its SceneryBlock children stand side by side, each starting at
/// its x and width units wide, and move left as the plane flies. An infinite layer moves a block
/// that has left the screen behind the last one and rolls its items again. A finite layer plays its
/// blocks once: each is shown from when it comes into view until it has left the screen.
/// </summary>
public class SceneryLayer : MonoBehaviour {
	public bool isInfinite = true;

	private SceneryBlock[] blocks;
	private float[] startX;

	/// <summary>
	/// Puts every block back where the level placed it and rolls its items again.
	/// </summary>
	public void Restart() {
		if (blocks == null) {
			blocks = GetComponentsInChildren<SceneryBlock>(true);
			startX = new float[blocks.Length];
			for (int i = 0; i < blocks.Length; i++) startX[i] = blocks[i].transform.localPosition.x;
		}

		for (int i = 0; i < blocks.Length; i++) {
			Vector3 p = blocks[i].transform.localPosition;
			p.x = startX[i];
			blocks[i].transform.localPosition = p;
			blocks[i].gameObject.SetActive(true);
			blocks[i].OnActivate();
		}
	}

	/// <summary>
	/// Hides the blocks still ahead of the screen; each is shown when it scrolls into view.
	/// </summary>
	public void DisableNextLayer() {
		foreach (SceneryBlock block in blocks) {
			if (block.transform.position.x >= ViewRight()) block.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// speed is in units per second, the same speed LevelManager adds to the distance flown.
	/// </summary>
	public void UpdateBlocks(float speed) {
		MoveBlock(-speed * Time.smoothDeltaTime);
	}

	/// <summary>
	/// Shifts every block by distance along x, positive to the right.
	/// </summary>
	public void MoveBlock(float distance) {
		float left = -ViewRight();
		float right = ViewRight();

		foreach (SceneryBlock block in blocks) {
			Vector3 p = block.transform.localPosition;
			p.x += distance;
			block.transform.localPosition = p;
		}

		foreach (SceneryBlock block in blocks) {
			float x = block.transform.position.x;
			if (isInfinite) {
				if (x + block.width < left) {
					Vector3 p = block.transform.localPosition;
					p.x += RightEnd() - x;
					block.transform.localPosition = p;
					block.OnActivate();
				}
			} else {
				bool inView = x < right && x + block.width > left;
				if (inView && !block.gameObject.activeSelf) {
					block.gameObject.SetActive(true);
					block.OnActivate();
				} else if (!inView && block.gameObject.activeSelf && x + block.width <= left) {
					block.gameObject.SetActive(false);
				}
			}
		}
	}

	private float RightEnd() {
		float end = float.MinValue;
		foreach (SceneryBlock block in blocks) end = Mathf.Max(end, block.transform.position.x + block.width);
		return end;
	}

	/// <summary>
	/// Half the width the camera sees, around x 0.
	/// </summary>
	private float ViewRight() {
		return Camera.main.orthographicSize * Screen.width / Screen.height;
	}
}

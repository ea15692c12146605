using UnityEngine;

/// <summary>
/// Reaches each UI panel by its type, e.g. GameUI&lt;GameUIAlert&gt;.Instance. It is the same holder as
/// Singleton, so a panel and a manager are registered and found the same way.
/// </summary>
public class GameUI<T> : Singleton<T> where T : MonoBehaviour {
}

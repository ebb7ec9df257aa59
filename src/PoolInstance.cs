using UnityEngine;

/// <summary>
/// An object that is handed back to BallFactory instead of being destroyed, so the factory can
/// hand it out again.
/// </summary>
public class PoolInstance : MonoBehaviour
{
    /// <summary>
    /// Takes this object out of play and back into the factory's pool.
    /// </summary>
    public void DestroyPoolInstance()
    {
        gameObject.SetActive(false);
        BallFactory.Instance.ReturnToPool(this);
    }
}

/*
 * Lets other components react to a player interacting with this object: the two methods only raise
 * their events, and the flags are set and read by those components.
 */
using System;
using UnityEngine;

public class InteractiveObject : MonoBehaviour
{
    [field: SerializeField]
    public bool CanInteract { get; set; } = true;

    public bool IsInteracting { get; set; }

    public event Action<Player> OnInteractEvent;
    public event Action<Player> OnCancelInteractEvent;

    public void OnInteract(Player player)
    {
        OnInteractEvent?.Invoke(player);
    }

    public void OnCancelInteract(Player player)
    {
        OnCancelInteractEvent?.Invoke(player);
    }
}

/*
 * Implementers supply two parameterless hooks, TransitionIn and TransitionOut.
 */
using UnityEngine;

public interface ITransition {
    void TransitionIn();
    void TransitionOut();
}

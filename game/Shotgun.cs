/*
 * Adds nothing to BaseWeapon; all of its behaviour is inherited.
 */
using UnityEngine;

public class Shotgun : BaseWeapon {

}

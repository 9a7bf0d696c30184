// Small replacements of the members of the Invector controller that MiscControls uses.
using UnityEngine;

public class vShooterManager : MonoBehaviour
{
    public vShooterWeapon rWeapon;
    bool aiming;
    public bool alwaysAiming { get => aiming; set => Engine.Set(ref aiming, value, gameObject.name + ": alwaysAiming"); }
}

public class vMeleeManager : MonoBehaviour
{
    public vMeleeWeapon rightWeapon;
}

public class vMeleeWeapon : MonoBehaviour { }

public class vShooterWeapon : MonoBehaviour { }

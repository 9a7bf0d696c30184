/*
 * Switches the player between bare hands, a katana and a gun, and shows the level-fail screen.
 * DrawWeapon and GetGun each put the other weapon away first. The private katanaActive flag tracks
 * the katana, because its in-hand model only changes after a 0.3 s delay. The shoot button's
 * sprite and the aim button's animator change along with the gun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Heyzap;

public class MiscControls : MonoBehaviour {

	public GameObject player;
    public GameObject katana;
    public GameObject shoulderKatana;
    public GameObject gun;
    public GameObject aimButton;
    public GameObject levelfail;
    public GameObject shoot;
    public Sprite gunImage;
    public Sprite punchImage;


    private bool katanaActive;

    // Use this for initialization
    void Start()
    {
        HZVideoAd.Fetch();
        HZIncentivizedAd.Fetch();
        // Starts unarmed and not aiming, whatever the scene had set.
        StaticClass.aim = false;
        player.GetComponent<vShooterManager>().rWeapon = null;
        gun.SetActive(false);
        player.GetComponent<Animator>().SetBool("IsAiming", false);
    }

    public void LevelFail()
    {
        // Freezing time stops play behind the ad and the fail panel.
        Time.timeScale = 0.0f;
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        else if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        else
        {
            HZInterstitialAd.Show();
        }

        levelfail.SetActive(true);
    }

    public void DrawWeapon()
    {
        if (gun.activeSelf)
        {
            player.GetComponent<vShooterManager>().rWeapon = null;
            gun.SetActive(false);
            shoot.GetComponent<Image>().sprite = punchImage;
        }

        // The flag flips at once while the models swap later in KatanaWait, so a second tap within
        // the 0.3 s reverses the draw.
        if (!katanaActive)
        {
            katanaActive = true;
            player.GetComponent<Animator>().SetTrigger("DrawWeapon");
            player.GetComponent<vMeleeManager>().rightWeapon = katana.GetComponent<vMeleeWeapon>();
            StartCoroutine(KatanaWait(false));
        }
        else
        {
            katanaActive = false;
            player.GetComponent<Animator>().SetTrigger("DrawWeapon");
            StartCoroutine(KatanaWait(true));
        }
        aimButton.GetComponent<Animator>().enabled = false;
    }

    IEnumerator KatanaWait(bool sheathe)
    {
        yield return new WaitForSeconds(.3f);
        shoulderKatana.SetActive(sheathe);
        katana.SetActive(!sheathe);
    }

    public void GetGun() {
        // Here the katana goes to the shoulder at once, with no trigger or delay.
        if (katana.activeSelf)
        {
            katanaActive = false;
            shoulderKatana.SetActive(true);
            katana.SetActive(false);
        }
        if (!gun.activeSelf)
        {
            player.GetComponent<vShooterManager>().rWeapon = gun.GetComponent<vShooterWeapon>();
            gun.SetActive(true);
            shoot.GetComponent<Image>().sprite = gunImage;
        }
        else if (gun.activeSelf)
        {
            player.GetComponent<vShooterManager>().rWeapon = null;
            gun.SetActive(false);
            shoot.GetComponent<Image>().sprite = punchImage;
        }
        // Flips the aim button animator on each call, while DrawWeapon always turns it off.
        aimButton.GetComponent<Animator>().enabled = !aimButton.GetComponent<Animator>().enabled;
    }

    public void AimButton()
    {
        // Each press toggles between always aiming and normal aiming.
        player.GetComponent<vShooterManager>().alwaysAiming = !player.GetComponent<vShooterManager>().alwaysAiming; 
    }
}

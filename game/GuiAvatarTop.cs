/*
 * Draws one player's avatar tile in the top HUD: a scaled avatar icon, a health cover bar, a
 * background that turns red as a warning, and overlays for selection, death, spectating, confirmed
 * kills and hits. Initialize binds the tile to a player id. It subscribes to that player's spawn,
 * death and avatar-loaded events and to global damage events, then sets the starting alive or dead
 * look. Damage and death start iTween color fades through coroutines that wait one frame, and each
 * first stops any earlier tween with the same name. DoUpdate must be called from outside each
 * frame; it reads the cached Health component to drive the bar and background, and re-places the
 * tile when the screen width changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiAvatarTop : MonoBehaviour
{
    
    public GUITexture iconGuiTexture;
    
    public GUITexture progressCoverGuiTexture;
    
    public GUITexture backgroundGuiTexture;

    public GUITexture selectedTexture;

    public GUITexture deadTexture;

    public GUITexture spectateTexture;

    public GUITexture confirmedKillTexture;

    public GUITexture targetHitTexture;

    public GUIText damageGoodText;

    public GUIText damageGoodShadowText;

    /// <summary>
    /// True or false records the last color SetShowWarning painted; null is the unpainted state.
    /// </summary>
    private bool? showingWarning = false;
    /// <summary>
    /// -1 until Initialize assigns the tracked player.
    /// </summary>
    private int playerId = -1;

    /// <summary>
    /// Health component of the living player's body; null while dead or before it is found, which
    /// sends DoUpdate to its empty-bar branch.
    /// </summary>
    private Health health = null;

    /// <summary>
    /// When false, AfterEventPlayerDamage reacts only to hits made by the local player; set through
    /// ShowDamage.
    /// </summary>
    private bool showDamage = false;
    private bool showHealth = false;

    private bool isFlipped = false;

    private int damageValue = 0;

    /// <summary>
    /// Last x and y given to SetOffset, in pixels; zero means the tile has not been placed, so the
    /// next SetOffset snaps instead of sliding.
    /// </summary>
    private Vector2 offset = Vector2.zero;
    /// <summary>
    /// -1 lies outside 0 to 1, so the first call with any value in that range resizes the cover.
    /// </summary>
    private float oldProgress = -1.0f;

    /// <summary>
    /// Zero differs from the real screen width, so the first DoUpdate places the tile.
    /// </summary>
    private int oldScreenWidth = 0;

    private Texture2D avatarCopy = null;

    /// <summary>
    /// Must run before DoUpdate or any event, since playerId picks the event manager to subscribe
    /// to and the player to look up. The tile starts alive or dead to match the player,
    /// unspectated, with no damage number, an invisible hit marker and no kill mark.
    /// </summary>
    public void Initialize( int playerId )
    {
        this.playerId = playerId;

        EventManager eventManager = EventManagerFactory.GetEventManager(playerId );
        eventManager.AddListener<LocalEventPlayerSpawned>(AfterLocalEventPlayerSpawned, true);
        eventManager.AddListener<EventDeath>(OnEventDeath);
        eventManager.AddListener<LocalEventAvatarLoaded>(OnLocalEventAvatarLoaded);

        EventManager global = EventManagerFactory.GetEventManager();
        global.AddListener<EventPlayerDamage>(AfterEventPlayerDamage, true);
        NetworkPlayer player_ = PhotonHelper.GetPlayer(playerId);
        if (player_.IsAlive)
        {
            SetAlive();
        }
        else
        {
            SetDead();
        }
        SetIsSpecated(false );
        damageGoodText.material.color = ColorHelper.green;
        damageGoodShadowText.material.color = Color.black;
        SetDamageValue(0, false );
        targetHitTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
        confirmedKillTexture.enabled = false;
        
        // The avatar may not be loaded yet; OnLocalEventAvatarLoaded retries later.
        AttemptToSetAvatar();
    }

    void AfterLocalEventPlayerSpawned(LocalEventPlayerSpawned e)
    {
        SetAlive();
    }

    void OnLocalEventAvatarLoaded(LocalEventAvatarLoaded e)
    {
        AttemptToSetAvatar();
    }

    void AttemptToSetAvatar()
    {
        NetworkPlayer player_ = PhotonHelper.GetPlayer(playerId);
        
        PlayerModel playerModel = player_.GetPlayerModel();

        if (playerModel == null)
        {
            return;
        }

        Texture2D avatar = playerModel.GetAvatarTexture();
        if (avatar == null)
        {
            return;
        }

        // Scaling builds a new 33 by 33 texture owned by this tile and leaves the model's texture
        // untouched.
        Texture2D scaledAvatar = ScaleTexture(avatar, 33, 33 );
        iconGuiTexture.texture = scaledAvatar;
        // The copy made for the previous avatar is released; the last one goes with this object.
        if (avatarCopy != null)
        {
            Destroy(avatarCopy);
        }
        avatarCopy = scaledAvatar;
    }

    void OnDestroy()
    {
        if (avatarCopy != null)
        {
            Destroy(avatarCopy);
        }
    }

    void OnEventDeath(EventDeath e)
    {
        SetDead();
        // The kill mark shows only when the local player killed this player, not when the local
        // player killed themselves.
        if (e.attackerId == PhotonHelper.LocalPlayerId && e.victimId != e.attackerId)
        {
            confirmedKillTexture.enabled = true;
        }
    }
    /// <summary>
    /// Listens on the global manager, so it first drops hits on other players and hits that arrive
    /// while no Health is cached.
    /// </summary>
    void AfterEventPlayerDamage( EventPlayerDamage e )
    {
        if (e.victimId != playerId)
        {
            return;
        }

        if (health == null)
        {
            return ;
        }


        // Without showDamage, hits by anyone but the local player are ignored entirely.
        if (!showDamage)
        {
            if (e.attackerId != PhotonHelper.LocalPlayerId)
            {
                return ;
            }
        }

        if (!showDamage)
        {
            if (e.attackerId == PhotonHelper.LocalPlayerId)
            {
                // The local player's damage builds up in the number until SetAlive resets it; the
                // hit marker jumps to full alpha and fades out over 3 seconds.
                SetDamageValue(e.damage, true);
                targetHitTexture.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                iTween.StopByName(targetHitTexture.gameObject, "FadeTargetHit");
                StartCoroutine(FadeTargetHit(new Color(0.5f, 0.5f, 0.5f, 0.0f)));
            }
        }

        
        // Color.red * 0.5 scales alpha too, giving (0.5, 0, 0, 0.5); the icon then fades over 1
        // second back to the grey resting tint with alpha 0.4.
        Color damageColor = (Color.red * 0.5f );
        iconGuiTexture.color = damageColor;

        Color newColor = new Color(0.5f, 0.5f, 0.5f, 0.4f);
        // Stopping the named tween first keeps two DamageFade tweens from fighting over the icon
        // color.
        iTween.StopByName(iconGuiTexture.gameObject, "DamageFade");
        StartCoroutine(FadeDamage(newColor));

    }

    void SetDead()
    {
        // Clearing health shows an empty bar until a respawn looks the component up again.
        health = null;
        deadTexture.enabled = true;
        iTween.StopByName(iconGuiTexture.gameObject, "DamageFade");
        Color damageColor = (Color.red * 0.5f );
        // Started by name so SetAlive's StopCoroutine("FadeDamage") can cancel it, because Unity's
        // string overload stops only coroutines started by string. The fade ends on the half-red
        // tint, which stays while dead.
        StartCoroutine("FadeDamage", damageColor);
    }

    IEnumerator FadeDamage(Color newColor)
    {
        // The tween starts one frame after the coroutine, so a StopCoroutine in between cancels it
        // before any color changes.
        yield return 0;
        Hashtable args = new Hashtable();
        args.Add("name", "DamageFade");
        args.Add("color", newColor);
        args.Add("time", 1.0f);
        args.Add("easetype", iTween.EaseType.easeInQuad);
        iTween.ColorTo(iconGuiTexture.gameObject, args);
    }

    IEnumerator FadeTargetHit(Color newColor)
    {
        yield return 0;
        Hashtable args = new Hashtable();
        args.Add("name", "FadeTargetHit");
        args.Add("color", newColor );
        args.Add("time", 3.0f);
        args.Add("easetype", iTween.EaseType.easeInQuad);
        iTween.ColorTo(targetHitTexture.gameObject, args);
    }

    void SetAlive()
    {
        // Respawn cancels a pending death fade so it cannot recolor a living player's icon; other
        // coroutines, such as a slide started this frame, go on.
        StopCoroutine("FadeDamage");
        iTween.StopByName(iconGuiTexture.gameObject, "DamageFade");
        // Looks up the body's Health so DoUpdate shows the bar again; if no body exists yet,
        // health keeps its earlier value.
        GetPlayerHealth();
        deadTexture.enabled = false;
        iconGuiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.4f);
        SetDamageValue(0, false );
        confirmedKillTexture.enabled = false;
        // Clearing the cached flag forces the next SetShowWarning call to repaint the background.
        showingWarning = null;
    }

    void GetPlayerHealth()
    {
        // Each guard returns with health unchanged: no player, a dead player or no spawned body.
        NetworkPlayer player_ = PhotonHelper.GetPlayer(playerId);
        if (player_ == null)
        {
            return;
        }
        if (!(player_.IsAlive))
        {
            return;
        }
        if (player_.physicalPlayer == null )
        {
            return;
        }
        Transform me = player_.physicalPlayer;
        health = me.GetComponent<Health>();

    }

    /// <summary>
    /// Sizes the icon inset to the new texture and aligns its bottom at 40 pixels: an icon 33
    /// pixels tall gets y = 7. newIcon must not be null.
    /// </summary>
    public void SetIcon( Texture2D newIcon )
    {
        iconGuiTexture.texture = newIcon;
        Rect newRect = iconGuiTexture.pixelInset;
        newRect.width = newIcon.width;
        newRect.height = newIcon.height;
        newRect.y = 40 - newIcon.height;
		
        iconGuiTexture.pixelInset = newRect;
    }

    /// <summary>
    /// Takes remaining health as 0 to 1 and sizes a cover over the missing part, anchored to the
    /// right edge at 32 pixels.
    /// </summary>
    public void SetNormalizedProgress(float newProgress)
    {
        if (newProgress == oldProgress)
        {
            return;
        }

        oldProgress = newProgress;
       

        // Example: progress 0.75 gives a cover 0.25 * 31 = 7.75 wide at x = 24.25, covering the
        // rightmost quarter of the 31-pixel bar.
        newProgress = 1.0f - newProgress;

        Rect newRect = progressCoverGuiTexture.pixelInset;
        newRect.width = newProgress * 31.0f;
        newRect.x = 32.0f - newRect.width;
        progressCoverGuiTexture.pixelInset = newRect;
    }

    void SetShowWarning(bool showWarning)
    {
        if (showingWarning == showWarning)
        {
            return;
        }

        // Red needs both a warning and showHealth; otherwise the background is green when flipped
        // and blue when not, both divided by two, which halves alpha too.
        if (showWarning && showHealth)
        {
            backgroundGuiTexture.color = Color.red;
        }
        else
        {
            if (isFlipped)
            {
                backgroundGuiTexture.color = ColorHelper.green / 2.0f;
            }
            else
            {
                backgroundGuiTexture.color = ColorHelper.blue / 2.0f;
            }
        }

        showingWarning = showWarning;
    }

    public void SetOffset( float x, float y )
    {
        // Only x is compared and used; y is stored but moves nothing, so a call that changes only
        // y does nothing.
        if (x == offset.x)
        {
            return;
        }
        Vector3 newPosition = Vector3.zero;

        // Position is a fraction of the screen width: x = 320 on a 1280-pixel screen gives 0.25.
        // The float is truncated to int first.
        newPosition.x = NormalizePixels((int)x, Screen.width);

        // A zero offset means first placement or a forced re-place from DoUpdate, which snaps;
        // later changes slide over 0.5 seconds.
        if (offset == Vector2.zero)
        {
            iTween.StopByName(gameObject, "Slide");
            transform.localPosition = newPosition;
        }
        else
        {
            iTween.StopByName(gameObject, "Slide");
            StartCoroutine(SlideAvatar(newPosition));
        }

        offset = new Vector2(x, y);
    }

    IEnumerator SlideAvatar(Vector3 newPosition)
    {
        yield return 0;
        Hashtable args = new Hashtable();
        args.Add("name", "Slide");
        args.Add("position", newPosition);
        args.Add("islocal", true);
        args.Add("time", 0.5f);
        args.Add("easetype", iTween.EaseType.easeInOutCubic);
        iTween.MoveTo(gameObject, args);
    }

    /// <summary>
    /// Mirrors the background with a negative width and moves its origin right by the texture
    /// width, then moves each overlay one pixel left; every call moves them again. isFlipped makes
    /// SetShowWarning use green.
    /// </summary>
    public void SetFlipped()
    {
        Rect newRect = backgroundGuiTexture.pixelInset;
        newRect.width = -backgroundGuiTexture.texture.width;
        newRect.x = backgroundGuiTexture.texture.width;
        backgroundGuiTexture.pixelInset = newRect;
        
        newRect = iconGuiTexture.pixelInset;
        newRect.x -= 1.0f;
        iconGuiTexture.pixelInset = newRect;

        newRect = selectedTexture.pixelInset;
        newRect.x -= 1.0f;
        selectedTexture.pixelInset = newRect;
        
        newRect = deadTexture.pixelInset;
        newRect.x -= 1.0f;
        deadTexture.pixelInset = newRect;

        newRect = spectateTexture.pixelInset;
        newRect.x -= 1.0f;
        spectateTexture.pixelInset = newRect;


        newRect = confirmedKillTexture.pixelInset;
        newRect.x -= 1.0f;
        confirmedKillTexture.pixelInset = newRect;

        newRect = targetHitTexture.pixelInset;
        newRect.x -= 1.0f;
        targetHitTexture.pixelInset = newRect;

        isFlipped = true;
    }

    /// <summary>
    /// SetSelected and SetKiller share selectedTexture and differ only in tint, so the later call
    /// wins; false hides it in both.
    /// </summary>
    public void SetSelected(bool isSelected)
    {
        selectedTexture.enabled = (isSelected);
        if (isSelected)
        {
            selectedTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.4f);
        }
    }

    public void SetKiller(bool isSelected)
    {
        selectedTexture.enabled = isSelected;
        if (isSelected)
        {
            selectedTexture.color = new Color(0.4f, 0.0f, 0.0f, 0.4f);
        }
    }

    public void ShowDamage(bool showDamage)
    {
        this.showDamage = showDamage;
    }

    public void ShowHealth(bool showHealth)
    {
        this.showHealth = showHealth;
    }

    public void SetIsSpecated(bool isSpectated)
    {
        spectateTexture.enabled = (isSpectated);
    }

    /// <summary>
    /// Clamped only from above: 80 plus 35 shows 100. Zero hides both texts, and the shadow text
    /// always gets the same string.
    /// </summary>
    public void SetDamageValue(int newDamage, bool addDamage )
    {
        if (addDamage)
        {
            damageValue += newDamage;
        }
        else
        {
            damageValue = newDamage;
        }

        damageValue = Mathf.Min(damageValue, 100);

        damageGoodText.enabled = (damageValue != 0 );
        damageGoodShadowText.enabled = (damageValue != 0 );
        damageGoodText.text = damageValue.ToString("0");
        damageGoodShadowText.text = damageValue.ToString("0");
    }

    public void DoUpdate()
    {
        // A width change zeroes the offset before applying it again, so SetOffset recomputes the
        // screen fraction and snaps instead of sliding.
        if (oldScreenWidth != Screen.width)
        {
            oldScreenWidth = Screen.width;
            Vector2 savedOffset = offset;
            offset = Vector2.zero;
            SetOffset(savedOffset.x, savedOffset.y);
            
        }
        // health uses Unity's object truth test, so a destroyed Health counts as missing. Below 25
        // health the background warns.
        if (health && showHealth)
        {
            SetNormalizedProgress(health.GetHealth() / 100.0f);
            SetShowWarning(health.GetHealth() < 25.0f);
        }
        else
        {
            // With no health or with health hidden, the cover spans all 31 pixels; the warning is
            // red only if showHealth is set.
            SetNormalizedProgress(0.0f);
            SetShowWarning(true);
        }

    }

    static private float NormalizePixels(int pixels, int totalPixels)
    {
        return System.Convert.ToSingle(pixels) / System.Convert.ToSingle(totalPixels);
    }

    /// <summary>
    /// Resamples by bilinear lookup. incX reduces to 1 / targetWidth, and index px maps to column
    /// px % targetWidth and row px / targetWidth, so on a 33-wide target px = 34 samples u = v =
    /// 1/33. Only mip level 0 is filled; Apply uploads it and rebuilds the other levels. The source
    /// must be readable for GetPixelBilinear.
    /// </summary>
    private static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
        float incY = (1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
        }
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

}

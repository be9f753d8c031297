/*
 * Drives one clickable skill icon whose charges and cooldown are kept in the current profile under
 * the skill's Id. A click on an unblocked icon reaches RequestUsing, which checks readiness,
 * raises the request event and picks a usage animation. Using then raises the use event and spends
 * a charge; when no charge remains, it starts the cooldown from its base value.
 * DecreaseCooldownTime counts the cooldown down only while no charges are left, and ResetState
 * refills one or two charges when the count reaches zero. The main sprite shows when the skill is
 * ready and the cooldown number shows while it cools, and hovering for 0.75 seconds opens a
 * description window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace MelsaVo
{
    /// <summary>
    /// Unity sends the OnMouse callbacks only if this object has a collider.
    /// </summary>
    public class GameplaySkill : MonoBehaviour
    {
        /// <summary>
        /// Key for all per-skill profile data. GetItemStateWithId also uses it, and the achieved
        /// state of that item grants a second charge.
        /// </summary>
        [SerializeField] private int id;
        /// <summary>
        /// The skill exists only once the profile's highest available level reaches this value;
        /// below it, the object is deactivated.
        /// </summary>
        [Space, SerializeField] private int levelForEmerged;
        [Space, SerializeField] private int baseCooldownTime;
        /// <summary>
        /// Local copy of the cooldown. The methods that change it write it back to the profile,
        /// except the keypad shortcut in Update.
        /// </summary>
        [SerializeField] private int currentCooldownTime;
        /// <summary>
        /// Bypasses the window and readiness checks in the mouse handlers and in RequestUsing, and
        /// makes Using raise its event without spending a charge.
        /// </summary>
        [Space, SerializeField] private bool isForceClick;
        [Space, SerializeField] private Animator animator;
        [Space, SerializeField] private SpriteRenderer mainSpriteRenderer;
        [SerializeField] private SpriteRenderer extraSpriteRenderer;
        [Space, SerializeField] private TMP_Text cooldownTimeText;
        [Space, SerializeField] private GameObject descriptionWindowObject;
        [Space, SerializeField] private CustomEvent requestUsingEvent;
        [Space, SerializeField] private CustomEvent usingEvent;
        [Space, SerializeField] private Coroutine descriptionWindowCoroutine;

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }
        public int LevelForEmerged
        {
            get
            {
                return levelForEmerged;
            }

            set
            {
                levelForEmerged = value;
            }
        }
        public int BaseCooldownTime
        {
            get
            {
                return baseCooldownTime;
            }

            set
            {
                baseCooldownTime = value;
            }
        }
        public int CurrentCooldownTime
        {
            get
            {
                return currentCooldownTime;
            }

            set
            {
                currentCooldownTime = value;
            }
        }

        public bool IsForceClick
        {
            get
            {
                return isForceClick;
            }

            set
            {
                isForceClick = value;
            }
        }
        public Animator Animator
        {
            get
            {
                return animator;
            }

            set
            {
                animator = value;
            }
        }
        public SpriteRenderer MainSpriteRenderer
        {
            get
            {
                return mainSpriteRenderer;
            }

            set
            {
                mainSpriteRenderer = value;
            }
        }
        public SpriteRenderer ExtraSpriteRenderer
        {
            get
            {
                return extraSpriteRenderer;
            }

            set
            {
                extraSpriteRenderer = value;
            }
        }
        public TMP_Text CooldownTimeText
        {
            get
            {
                return cooldownTimeText;
            }

            set
            {
                cooldownTimeText = value;
            }
        }
        public GameObject DescriptionWindowObject
        {
            get
            {
                return descriptionWindowObject;
            }

            set
            {
                descriptionWindowObject = value;
            }
        }

        public CustomEvent RequestUsingEvent
        {
            get
            {
                return requestUsingEvent;
            }

            set
            {
                requestUsingEvent = value;
            }
        }

        public CustomEvent UsingEvent
        {
            get
            {
                return usingEvent;
            }

            set
            {
                usingEvent = value;
            }
        }

        public Coroutine DescriptionWindowCoroutine
        {
            get
            {
                return descriptionWindowCoroutine;
            }

            set
            {
                descriptionWindowCoroutine = value;
            }
        }

        /// <summary>
        /// Hides skills that are locked or have not yet emerged. For an emerged skill that is still
        /// cooling, it shows the stored number instead of the sprite. It does not copy the cooldown
        /// into CurrentCooldownTime; Initialize does that.
        /// </summary>
        private void Awake()
        {
            if (ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= LevelForEmerged)
            {
                if (!ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(Id).Achieved)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(Id) > 0)
                    {
                        int cooldownTimeValue = ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(Id);

                        // Inside this branch the value is above zero, so these lines hide the
                        // sprite and show the text.
                        MainSpriteRenderer.gameObject.SetActive((cooldownTimeValue <= 0));
                        CooldownTimeText.gameObject.SetActive((cooldownTimeValue > 0));
                        CooldownTimeText.text = cooldownTimeValue.ToString();
                    }
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Keypad 9 cuts a running cooldown to 1, so the next DecreaseCooldownTime reaches 0 and
        /// refills the charges. The profile and the displayed number keep the old value until then.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Keypad9) && CurrentCooldownTime > 0)
            {
                CurrentCooldownTime = 1;
            }
        }

        /// <summary>
        /// For a reached level there are three outcomes. An achieved skill is shown with its stored
        /// cooldown and announces itself. A skill whose emerging level is the current level is
        /// marked achieved and plays its emerging effects. Otherwise nothing changes, and the
        /// object stays as Awake left it.
        /// </summary>
        public void Initialize()
        {
            if (ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= LevelForEmerged)
            {
                if (ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(Id).Achieved)
                {
                    gameObject.SetActive(true);
                    CurrentCooldownTime = ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(Id);
                    MainSpriteRenderer.gameObject.SetActive((CurrentCooldownTime <= 0));
                    CooldownTimeText.gameObject.SetActive((CurrentCooldownTime > 0));
                    CooldownTimeText.text = CurrentCooldownTime.ToString();
                    // The event name is built from the Id; for example, Id 3 gives "Skill 3
                    // Achieved".
                    GameplayController.Instance.InvokeGameplayEvent("Skill " + Id + " Achieved");
                }
                else if (ProfilesController.Instance.CurrentProfile.GetCurrentLevel() == LevelForEmerged)
                {
                    gameObject.SetActive(true);
                    CurrentCooldownTime = 0;
                    // Persists emergence, so the next Initialize takes the achieved branch above
                    // instead of emerging again.
                    ProfilesController.Instance.CurrentProfile.SetSkillEmergedStateWitId(Id, true);
                    AudioController.Instance.PlaySound(AudioKey.SkillReset);
                    PlayAnimation("Emerging");
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Ends the cooldown at once and refills charges. The count becomes 2 when the item with
        /// the same Id is achieved and a charge is still held; otherwise it becomes 1 and the
        /// recovery animation plays. For example, with the item achieved and a count of 0, the
        /// count becomes 1, not 2. The zero cooldown is saved last.
        /// </summary>
        public void ResetCooldownTime()
        {
            CurrentCooldownTime = 0;
            MainSpriteRenderer.gameObject.SetActive(true);
            CooldownTimeText.gameObject.SetActive(false);
            CooldownTimeText.text = CurrentCooldownTime.ToString();

            if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id).Achieved && ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) >= 1)
            {
                ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 2);
            }
            else
            {
                ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 1);
                PlayAnimation("Recovery");
            }

            ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(Id, CurrentCooldownTime);
        }

        /// <summary>
        /// Restores the ready look without touching charges or the profile. The sound and the
        /// recovery animation play only if a cooldown was still running.
        /// </summary>
        public void ResetUsage()
        {
            MainSpriteRenderer.gameObject.SetActive(true);
            CooldownTimeText.gameObject.SetActive(false);
            CooldownTimeText.text = CurrentCooldownTime.ToString();

            if (CurrentCooldownTime != 0)
            {
                AudioController.Instance.PlaySound(AudioKey.SkillReset);
                PlayAnimation("Recovery");
            }
        }

        /// <summary>
        /// Syncs the icon to the cooldown. While the cooldown is above zero, the icon shows the
        /// number. At zero with no charges, it refills 2 with the item or 1 without, then plays the
        /// sound and the recovery animation. At zero with charges left, nothing changes.
        /// </summary>
        public void ResetState()
        {
            if (CurrentCooldownTime > 0)
            {
                MainSpriteRenderer.gameObject.SetActive(false);
                CooldownTimeText.gameObject.SetActive(true);
                CooldownTimeText.text = CurrentCooldownTime.ToString();
            }
            else
            {
                if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) == 0)
                {
                    MainSpriteRenderer.gameObject.SetActive(true);
                    CooldownTimeText.gameObject.SetActive(false);
                    CooldownTimeText.text = CurrentCooldownTime.ToString();

                    if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id).Achieved)
                    {
                        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 2);
                    }
                    else
                    {
                        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 1);
                    }

                    AudioController.Instance.PlaySound(AudioKey.SkillReset);
                    PlayAnimation("Recovery");
                }
            }
        }

        /// <summary>
        /// Same display logic as ResetState, but the refill follows the rule of ResetCooldownTime,
        /// plays no sound, and runs even when charges remain. With the item and at least 1 charge
        /// held, the count is set to 2; otherwise it is set to 1 and recovery plays, so a held
        /// count of 2 without the item becomes 1.
        /// </summary>
        public void ResetStateAfterTutorial()
        {
            if (CurrentCooldownTime > 0)
            {
                MainSpriteRenderer.gameObject.SetActive(false);
                CooldownTimeText.gameObject.SetActive(true);
                CooldownTimeText.text = CurrentCooldownTime.ToString();
            }
            else
            {
                MainSpriteRenderer.gameObject.SetActive(true);
                CooldownTimeText.gameObject.SetActive(false);
                CooldownTimeText.text = CurrentCooldownTime.ToString();

                if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id).Achieved && ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) >= 1)
                {
                    ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 2);
                }
                else
                {
                    ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 1);
                    PlayAnimation("Recovery");
                }
            }
        }

        /// <summary>
        /// One tick of cooldown, applied only while a cooldown runs and no charges remain. For
        /// example, with cooldown 2 the first call gives 1 and shows "1". The second call gives 0,
        /// ResetState refills the charges, and 0 is saved.
        /// </summary>
        public void DecreaseCooldownTime()
        {
            if (CurrentCooldownTime != 0)
            {
                if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) == 0)
                {
                    CurrentCooldownTime--;
                    ResetState();
                    ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(Id, CurrentCooldownTime);
                }
            }
        }

        /// <summary>
        /// Re-enables the Animator first, so the named state can play even if the component was
        /// turned off.
        /// </summary>
        public void PlayAnimation(string name)
        {
            Animator.enabled = true;
            Animator.Play(name);
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so the delay stretches with Time.timeScale and does not
        /// end while it is 0. StopAllCoroutines in RequestUsing or OnMouseEnter cancels a pending
        /// call.
        /// </summary>
        public IEnumerator PlaAnimationWithDelay(string name, float delay)
        {
            yield return new WaitForSeconds(delay);
            PlayAnimation(name);
        }

        /// <summary>
        /// Ready means no cooldown and at least one charge, or IsForceClick. StopAllCoroutines
        /// cancels a pending description window and any delayed animation on this component. No
        /// charge is spent here; Using does that. With more than 1 charge the extra-charge
        /// animation plays, and otherwise the plain one plays.
        /// </summary>
        public void RequestUsing()
        {
            if ((CurrentCooldownTime == 0 && ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) > 0) || IsForceClick)
            {
                StopAllCoroutines();
                RequestUsingEvent.MainEvent.Invoke();

                if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) > 1)
                {
                    PlayAnimation("Using With Extra");
                }
                else
                {
                    PlayAnimation("Using");
                }
            }
        }

        /// <summary>
        /// Raises UsingEvent before spending the charge, so its handlers still see the old count;
        /// with IsForceClick it only raises the event. For example, with BaseCooldownTime 3 and a
        /// count of 1, the count becomes 0 and a cooldown of 3 is saved. With a count of 2, the
        /// count becomes 1 and no cooldown starts.
        /// </summary>
        public void Using()
        {
            if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) > 0 || IsForceClick)
            {
                if (IsForceClick)
                {
                    UsingEvent.MainEvent.Invoke();
                    return;
                }

                UsingEvent.MainEvent.Invoke();

                ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) - 1);

                if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) == 0)
                {
                    CurrentCooldownTime = BaseCooldownTime;
                    ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(Id, CurrentCooldownTime);
                }
            }
        }

        /// <summary>
        /// Runs the action after the given number of seconds; a null action is skipped.
        /// </summary>
        public IEnumerator DoWithDelay(UnityAction action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();

        }

        /// <summary>
        /// Unity calls this for a click on the object's collider. Any open window blocks the click
        /// unless IsForceClick is set.
        /// </summary>
        private void OnMouseDown()
        {
            if (!Game.Instance.AnyWindowActive || IsForceClick)
            {
                RequestUsing();
            }
        }

        /// <summary>
        /// Hovering opens the description only while the skill is off cooldown and no window is
        /// open. Stopping all coroutines first means that re-entering restarts the 0.75 second
        /// timer instead of adding a second one.
        /// </summary>
        private void OnMouseEnter()
        {
            if ((CurrentCooldownTime == 0 && !Game.Instance.AnyWindowActive) || IsForceClick)
            {
                StopAllCoroutines();

                // The handle is kept so OnMouseExit can cancel the window if the pointer leaves
                // before 0.75 seconds have passed.
                DescriptionWindowCoroutine = StartCoroutine(DoWithDelay(() =>
                {
                    DescriptionWindowObject?.SetActive(true);
                },
                0.75f));
            }
        }

        /// <summary>
        /// Uses the same condition as OnMouseEnter. It cancels a pending timer and hides the
        /// window, whether or not the window had opened.
        /// </summary>
        private void OnMouseExit()
        {
            if ((CurrentCooldownTime == 0 && !Game.Instance.AnyWindowActive) || IsForceClick)
            {
                if (DescriptionWindowCoroutine != null)
                {
                    StopCoroutine(DescriptionWindowCoroutine);
                }

                // Cleared so the null check above reflects that no timer is pending.
                DescriptionWindowCoroutine = null;
                DescriptionWindowObject?.SetActive(false);
            }
        }
    }
}

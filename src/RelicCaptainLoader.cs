/*
 * Loads a captain model when this object wakes. It looks up the avatar template for AvatarId and
 * loads its model asynchronously. On arrival the model is wrapped in a new root object placed at
 * this loader's position and scaled up threefold. That root gets a RelicCaptain component that
 * shares the model's Animator. An unknown AvatarId only logs a warning.
 */
using System.Collections;
using UnityEngine;

public class RelicCaptainLoader : UnityEngine.MonoBehaviour
{
    public int AvatarId;
    /// <summary>
    /// Filled only once the model has loaded, and null until then.
    /// </summary>
    public Animator ani;
    // Use this for initialization
    void Awake()
    {
        LoadRelicCaptainAsynInternal();
    }

    void LoadRelicCaptainAsynInternal()
    {
        AvatarTemplate avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(AvatarId);
        if (avatarTemplate == null)
        {
            Debug.LogWarning("LoadRelicCaptainAsynInternal failed");
            return;
        }

        AvatarLoader.Load(avatarTemplate, (modelGo) =>
        {
            var RelicCaptainGo = new GameObject("RelicCaptain");
            modelGo.transform.AttachTo(RelicCaptainGo.transform, true);

            modelGo.transform.localScale = new Vector3(3,3,3);
            ani = modelGo.GetComponent<Animator>();
            RelicCaptainGo.transform.position = this.transform.position;

            RelicCaptain RelicCaptain = RelicCaptainGo.AddComponent<RelicCaptain>();
            RelicCaptain.ani = ani;
        });
    }

    IEnumerator DelayDo()
    {
        yield return new WaitForSeconds(3);
        ani.Play("Idle");

    }
}

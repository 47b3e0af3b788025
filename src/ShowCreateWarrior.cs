/*
 * Presents the warrior picked at character creation. On enable it asks Lua for the avatar id,
 * loads that avatar into the scene box, enlarges it and plays its Create animation. Update then
 * waits before turning the model and sliding it to the left.
 */
using UnityEngine;

public class ShowCreateWarrior : MonoBehaviour
{
	private GameObject objAvatar;

	public GameObject uisceneBox;

	public float beginRotate = 2.5f;
	public float rotateSpeed = 20f;
	public float leaveTime = 6f;

	private float timeRecord;

	bool isCreate = false;

	void OnEnable()
	{
		
		// The Lua call returns an array whose first value is a double, which is cast to int for
		// the template lookup.
		int avatarId = (int)(double)LuaSystem.Instance().CacheCall("GetCreateHeroAvatarId")[0];
		AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(avatarId);
		// The callback sets objAvatar and isCreate, and Update does nothing until it has.
		AvatarLoader.Load(template, delegate(GameObject modelGo)
		{
			UISceneBox sceneBox = uisceneBox.GetComponent<UISceneBox>();
			if (sceneBox == null || modelGo == null)
			{
				return;
			}
			sceneBox.SetAvatar(modelGo, string.Empty, 1f);
			modelGo.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
			Vector3 localPosition = modelGo.transform.localPosition;
			localPosition.y += 0.1f;
			modelGo.transform.localPosition = localPosition;
			Animator animator = modelGo.GetComponent<Animator>();
			animator.CrossFade("Create", 0f);
			this.objAvatar = modelGo;
			this.isCreate = true;
		});
		// Restarts the timer each time the object is enabled.
		timeRecord = 0;
		isCreate = false;
	}

	private void AttachAvatarTransform(string name4Cache, Transform trans, string targetTransName)
	{
		// Sets the layer to match this object first, then attaches to the named transform found
		// anywhere under the avatar. If there is none, it attaches to this transform and logs a
		// warning.
		trans.gameObject.SetLayerRecursively(base.gameObject.layer, false);
		Transform attachPoint = this.objAvatar.transform.FindRecursively(targetTransName);
		if (attachPoint != null)
		{
			trans.AttachTo(attachPoint, true);
		}
		else
		{
			Debug.LogWarning(string.Format("Can not find Transform named{0} for attach {1}", targetTransName, trans.name));
			trans.AttachTo(base.transform, true);
		}
	}

	void Update()
	{
		if (!isCreate)
		{
			return;
		}
		timeRecord += Time.deltaTime;
		// With the defaults of 2.5 seconds and 20 degrees per second, turning starts 2.5 seconds
		// after loading and continues at that rate.
		if (timeRecord < beginRotate)
		{
			return;
		}
		this.objAvatar.transform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
		
		// During the first 1.3 seconds of turning, the model also moves left by one unit per
		// second, about 1.3 units in all.
		if (timeRecord < beginRotate + 1.3f)
		{
			Vector3 localPosition = objAvatar.transform.localPosition;
			localPosition.x -= Time.deltaTime;
			this.objAvatar.transform.localPosition = localPosition;
		}
	}
}

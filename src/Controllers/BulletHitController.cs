/*
 * Shows bullet impacts from a fixed pool: the first inactive object is moved to the hit point and
 * shown for half a second. If every object is already active, no impact is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class BulletHitController : MonoBehaviour
	{
		public List<GameObject> BulletHits;
		public void ShowBulletHit(Vector3 pos)
		{
			foreach (var go in BulletHits)
			{
				if (!go.activeSelf)
				{
					go.transform.position = pos;
					StartCoroutine(ShowHitCoroutine(go));
					break;
				}
			}
		}

		private IEnumerator ShowHitCoroutine(GameObject go)
		{
			go.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			go.SetActive(false);
		}

		private void OnDestroy()
		{
			StopAllCoroutines();
		}
	}
}

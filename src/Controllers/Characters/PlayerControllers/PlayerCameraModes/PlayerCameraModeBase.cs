/*
 * Holds only public fields and no logic. The camera controller copies these onto the cameras and
 * fog layers on each refresh.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerCameraModes
{
	//Класс хранит параметры для разных режимов камеры
	public class PlayerCameraModeBase
	{
		public float MainDrawDistance;
		public float FarDrawDistance;
		/// <summary>
		/// Multiplied by MainDrawDistance to give the fog start.
		/// </summary>
		public float DistPercentWhenStartFog;
		public bool IsFogColorControlledFromOutside;
		public Color FogColor;
		public Color BackgroundColor;
		public CameraClearFlags CamClearFlags;
		public CameraClearFlags LongDistCamClearFlags;
    }
}

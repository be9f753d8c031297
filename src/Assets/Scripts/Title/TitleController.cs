/*
 * Handles the title screen menu. It shows or hides its own extras, stories and wallpaper windows,
 * hands the options and profiles windows to their singleton controllers, and starts play by
 * loading the Map scene asynchronously or quits the application.
 */
using UnityEngine;

namespace MelsaVo
{
    public class TitleController : MonoBehaviour
    {
		[Space, Header("Windows"), SerializeField] private Window extraWindow;
		[SerializeField] private Window storysWindow;
		[SerializeField] private Window wallpaperWindow;

		public Window ExtraWindow
		{
			get { return extraWindow; }
			set { extraWindow = value; }
		}

		public Window StorysWindow
		{
			get { return storysWindow; }
			set { storysWindow = value; }
		}

		public Window WallpaperWindow
		{
			get { return wallpaperWindow; }
			set { wallpaperWindow = value; }
		}

		public void EnableExtrasWindow(bool value)
		{
			ExtraWindow.SetActive(value);
		}

		public void EnableStorysWindow(bool value)
        {
			StorysWindow.SetActive(value);
		}

		public void EnableWallpaperWindow(bool value)
		{
			WallpaperWindow.SetActive(value);
		}

		public void EnableOptionsWindow(bool value)
        {
			OptionsController.Instance.EnableOptionsWindows(value);
		}

		public void EnableProfilesWindow(bool value)
		{
			ProfilesController.Instance.EnableProfileWindow(value);
		}

		public void RequestPlay()
        {
			ScenesController.LoadSceneAsync(Scenes.Map);
		}

		public void RequestExit()
        {
			// Application.Quit has no effect when running inside the Unity Editor.
			Application.Quit();
		}
	}
}

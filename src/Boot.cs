/*
 * Drives the start screen. It additively loads the shared Boot scene when no PukeGame exists yet,
 * keeps a covering panel visible until that load finishes, and forwards the menu's button events
 * to PukeGame with interface sounds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boot : MonoBehaviour
{
	private AsyncOperation m_loadingOperation;
	private AudioSource m_audioSource;

	[SerializeField] private GameObject m_panelHide;

	private void Start()
	{
		m_audioSource = GetComponent<AudioSource>();

		// An existing PukeGame means the shared scene is already loaded, so the panel hides
		// immediately.
		if (PukeGame.Get() == null)
		{
			m_loadingOperation = SceneManager.LoadSceneAsync("Boot", LoadSceneMode.Additive);
		}
		else
		{
			m_panelHide.SetActive(false);
		}
	}

	private void Update()
	{
		if (m_loadingOperation != null && m_loadingOperation.isDone)
		{
			m_panelHide.SetActive(false);
		}
	}

	#region EVENTS
	public void OnStartGame()
	{
		PukeGame.Get().OnStartGame(Audiotec.StartGame);
	}

	public void OnQuitGame()
	{
		PukeGame.Get().OnQuitGame();
	}

	public void OnOver()
	{
		m_audioSource.PlayOneShot(Audiotec.ButtonOver);
	}

	public void OnClick()
	{
		m_audioSource.PlayOneShot(Audiotec.Click);
	}
	#endregion
}

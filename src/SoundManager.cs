/*
 * Creates one child instance of m_SoundEventPrefab per clip in Awake and assigns each instance's
 * AudioSource that clip, so sound indices match positions in m_SoundList. The prefab must carry an
 * AudioSource. The public methods address sounds by that index, and ToggleByName finds the index
 * by clip name.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public GameObject m_SoundEventPrefab;
	public AudioClip[] m_SoundList;

	AudioSource[] m_AudioSourceList = new AudioSource[0];

	void Awake()
	{
		int nCount = m_SoundList.Length;
		// If the list is empty, m_AudioSourceList stays empty.
		if(nCount > 0)
		{
			m_AudioSourceList = new AudioSource[nCount];
			for(int i=0; i<nCount; i++)
			{
				var newItem = Instantiate(m_SoundEventPrefab);
				m_AudioSourceList[i] = newItem.GetComponent<AudioSource>();
				m_AudioSourceList[i].clip = m_SoundList[i];
				// Parented to this object so the sound instances live under the manager in the
				// hierarchy.
				newItem.transform.parent = this.gameObject.transform;
			}
		}
	}
	
	void Update()
	{
	}

	public int GetSoundCount()
	{
		return m_AudioSourceList.Length;
	}

	public string GetSoundName(int index)
	{
		// An index at or past the count returns an empty name instead of throwing.
		if(index >= m_AudioSourceList.Length)
		{
			return string.Empty;
		}

		return m_AudioSourceList[index].clip.name;
	}

	public void PlaySound(int index)
	{
		// Out-of-range indices at the top end are ignored rather than played.
		if(index >= m_AudioSourceList.Length)
		{
			return;
		}

		m_AudioSourceList[index].Play();
	}

	public void StopSound(int index)
	{
		if(index >= m_AudioSourceList.Length)
		{
			return;
		}
		
		m_AudioSourceList[index].Stop();
	}

	public void StopAll()
	{
		for(int i=0; i<m_AudioSourceList.Length; i++)
		{
			m_AudioSourceList[i].Stop();
		}
	}

	public bool GetIsPlaying(int index)
	{
		if(index >= m_AudioSourceList.Length)
		{
			return false;
		}
		
		return m_AudioSourceList[index].isPlaying;
	}

	/// <summary>
	/// Compares against clip names and acts only on the first match, stopping or starting it
	/// depending on whether it is playing now.
	/// </summary>
	public void ToggleByName(string szSoundName)
	{
		for(int i=0; i<m_AudioSourceList.Length; i++)
		{
			string thisSoundName = GetSoundName(i);
			if(thisSoundName == szSoundName)
			{
				bool bIsPlaying = GetIsPlaying(i);
				if(bIsPlaying == true)
				{
					StopSound(i);
				}
				else
				{
					PlaySound(i);
				}
				break;
			}
		}
	}
}

/*
 * Measures frame rate against unscaled real time, sampling about every 0.2 seconds and keeping the
 * latest rate, a running mean of all samples, and the lowest mean seen.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    private const int MIN_SAMPLE_COUNT_FOR_LOWEST = 10;

    private int m_count;
    private int m_frames;
    private float m_last_interval;
    private float m_fps;
    private float m_current_avg_fps;
    private float m_update_interval = 0.2f;
    /// <summary>
    /// Reads float.MaxValue until at least ten samples exist.
    /// </summary>
    private float m_lowest_fps = float.MaxValue;

    public float FPS
    {
        get { return m_fps; }
    }

    public float AverageFPS
    {
        get { return m_current_avg_fps; }
    }

    public float LowestFPS
    {
        get { return m_lowest_fps; }
    }

    private void Update()
    {
        m_frames++;
        float current_time = Time.realtimeSinceStartup;
        if (current_time > m_last_interval + m_update_interval)
        {
            // For example, 12 frames over 0.2 seconds gives 60.
            m_fps = m_frames / (current_time - m_last_interval);
            m_last_interval = current_time;
            m_frames = 0;
            // Incremental mean: each new sample moves the average by its difference divided by the
            // sample count.
            m_current_avg_fps += (m_fps - m_current_avg_fps) / (++m_count);
            if (m_count >= MIN_SAMPLE_COUNT_FOR_LOWEST && m_current_avg_fps < m_lowest_fps)
            {
                m_lowest_fps = m_current_avg_fps;
            }
        }
    }

    void Awake()
    {
        m_last_interval = Time.realtimeSinceStartup;
    }
}

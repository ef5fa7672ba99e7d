/*
 * Animates a pulse travelling along a LineRenderer through a material built from the Unlit/Pulse
 * shader. InitializeMaterial creates that material and must run before Update pulses or any of the
 * color, speed or thickness setters are called, since all of them write to it. While pulsing,
 * Update moves a position value past the 0 to 1 range and wraps it. SpeedUp and SlowDown switch
 * speed, amplitude, cushion and alpha together between two presets.
 */
using LanvaVex;
using UnityEngine;

public class PulseEffect : MonoBehaviour
{
    [SerializeField] [HideInInspector] private Shader shader;
    private Material material;
    private LineRenderer rend;
    private float pulsePosition;
    private bool pulse;
    [Range(0f, 1f)]
    public float defaultSpeed = 0.3f;
    [Range(0f, 1f)]
    public float fastSpeed = 0.7f;
    public float amplitudeOn = 0.6f;
    public float amplitudeOff = 0.25f;
    public float alphaOff = 0.3f;
    public float pulseCushionOn = 0.1f;
    public float pulseCushionOff = 0.2f;


    public float Speed { get; set; }
    private float PulseCushion { get; set; }


    void Awake()
    {
        rend = GetComponent<LineRenderer>();
        Speed = defaultSpeed;
        PulseCushion = pulseCushionOff;
    }

    public void InitializeMaterial()
    {
        shader = Shader.Find("Unlit/Pulse");
        material = new Material(shader);
        material.hideFlags = HideFlags.DontSave;

        // The shader receives the line length as it is at this call.
        material.SetFloat("_Length", rend.GetLength());
        material.SetFloat("_PulseAmp", amplitudeOff);
        material.SetFloat("_AlphaFactor", alphaOff);
        rend.material = material;
    }

    void Update()
    {
        if (pulse)
        {
            // The position advances Speed units per second and wraps from 1 + cushion to -cushion.
            // With the defaults (speed 0.3, cushion 0.2) one pass covers 1.4 units in about 4.7 s;
            // sped up (0.7, 0.1) it covers 1.2 units in about 1.7 s.
            pulsePosition += Time.deltaTime * Speed;
            material.SetFloat("_PulsePosition", pulsePosition);

            if (pulsePosition > 1f + PulseCushion)
            {
                pulsePosition = -PulseCushion;
            }
        }

    }

    [ExposeMethodInEditor]
    public void PrintLength()
    {
        Debug.Log(rend.GetLength());
    }

    [ExposeMethodInEditor]
    public void StartPulsing() { pulse = true; }

    /// <summary>
    /// Stopping keeps pulsePosition, so a restart resumes from the same point.
    /// </summary>
    [ExposeMethodInEditor]
    public void StopPulsing() { pulse = false; }

    public void ChangeColor(Color color)
    {
        material.color = color;
    }

    public void SpeedUp()
    {
        // SpeedUp and SlowDown set the same four values, so calling either one switches the whole
        // preset.
        Speed = fastSpeed;
        material.SetFloat("_PulseAmp", amplitudeOn);
        PulseCushion = pulseCushionOn;
        material.SetFloat("_AlphaFactor", 1f);
    }

    public void SlowDown()
    {
        Speed = defaultSpeed;
        material.SetFloat("_PulseAmp", amplitudeOff);
        PulseCushion = pulseCushionOff;
        material.SetFloat("_AlphaFactor", alphaOff);
    }

    public void Thicken()
    {
        material.SetFloat("_Thickness", 0.08f);
    }

    public void Thin()
    {
        material.SetFloat("_Thickness", 0.05f);
    }
}

/*
 * Holds the low, mid or high rendering level as static state and applies it through the single
 * instance. Awake restores a saved level from PlayerPrefs. setQuality stores the choice and raises
 * qualityChanged, then sets the Unity quality index, camera far clip and fog, and swaps shaders on
 * the level materials. The static toggleQuality and setNext use instance, so they only work after
 * a RunnerQuality has woken.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RunnerQuality : MonoBehaviour
{

    public Shader lowShaderClip;
    public Shader highShaderClip;
    public Shader lowShader;
    public Shader highShader;
    public Shader lowShaderWhite;
    public Shader highShaderWhite;

    public static RunnerQuality instance;

    public Material whiteMat;

    private int shouldUseQuality = 0;

    public enum QualityLevel
    {
        low,
        mid,
        high
    }

    public static QualityLevel currentLevel = QualityLevel.high;

    public static event Action<QualityLevel> qualityChanged;

    public static RunnerQuality create()
    {
        GameObject go = ResourcesHelper.LoadAndInstantiate("Quality");
        return go.GetComponent<RunnerQuality>();
    }

    public static void toggleQuality()
    {
        // Only high goes to low; low and mid both go to high.
        if (currentLevel == QualityLevel.high)
        {
            instance.setQuality(QualityLevel.low);
        }
        else
        {
            instance.setQuality(QualityLevel.high);
        }
    }

    public static void setNext()
    {
        int eNum = ( int )currentLevel;
        eNum++;

        // Wraps past the last enum value: high (2) becomes 3 and then 0, so the cycle runs low,
        // mid, high, low.
        if ( eNum == 3 ) {
            eNum = 0;
        }

        instance.setQuality(( QualityLevel )eNum);
    }

    private void Awake()
    {
        if ( PlayerPrefs.HasKey( "quality_check" ) ) {
            shouldUseQuality = PlayerPrefs.GetInt( "quality_check" );
        }

        instance = this;

        // The saved level is only used once quality_check holds a positive value, which setQuality
        // writes; a saved high level only sets currentLevel and leaves the settings as they are.
        if ((PlayerPrefs.HasKey("quality")) && (shouldUseQuality > 0))
        {
            currentLevel = ( QualityLevel )PlayerPrefs.GetInt( "quality" );

            if ( currentLevel != QualityLevel.high ) {
                setQuality(currentLevel);
            }
        }
    }

    private void setQuality( QualityLevel _quality )
    {
        currentLevel = _quality;

        // Listeners run before the settings below are applied, so they see the new currentLevel
        // but the old QualitySettings level.
        if ( qualityChanged != null ) {
            qualityChanged( _quality );
        }

        PlayerPrefs.SetInt("quality_check", 1);

        PlayerPrefs.SetInt("quality", (int)_quality);

        if (_quality == QualityLevel.low)
        {
            // Per level: low uses quality index 0, far clip 70 and no fog; mid uses 1, 80 and fog;
            // high uses 2, 100 and fog.
            QualitySettings.SetQualityLevel(0, true);
            Resources.UnloadUnusedAssets();
            useOptimizedBoxShaders(true);
            CameraFollowRunner.farClip = 70;
            RenderSettings.fog = false;
        }
        else if (_quality == QualityLevel.mid)
        {
            QualitySettings.SetQualityLevel(1, true);
            Resources.UnloadUnusedAssets();
            useOptimizedBoxShaders(false);
            CameraFollowRunner.farClip = 80;
            RenderSettings.fog = true;
        }
        else
        {
            QualitySettings.SetQualityLevel(2, true);
            Resources.UnloadUnusedAssets();
            useOptimizedBoxShaders(false);
            CameraFollowRunner.farClip = 100;
            RenderSettings.fog = true;
        }
    }

    private void useOptimizedBoxShaders( bool _enable )
    {
        // Collects the level's target materials plus whiteMat and maps each high shader to its low
        // partner or back; materials with any other shader are left untouched.
        List<Material> inGameUsedMaterials = new List<Material>();

        inGameUsedMaterials.AddRange(LevelColors.textureBuilder.targetMaterials);
        inGameUsedMaterials.Add(whiteMat);

        foreach (Material mat in inGameUsedMaterials)
        {
            if ( _enable )
            {
                if (mat.shader == highShader)   {
                    mat.shader = lowShader;
                }
                if (mat.shader == highShaderClip) {
                    mat.shader = lowShaderClip;
                }
                if (mat.shader == highShaderWhite) {
                    mat.shader = lowShaderWhite;
                }
            }
            else
            {
                if ( mat.shader == lowShader ) {
                    mat.shader = highShader;
                }
                if ( mat.shader == lowShaderClip ) {
                    mat.shader = highShaderClip;
                }
                if ( mat.shader == lowShaderWhite ) {
                    mat.shader = highShaderWhite;
                }
            }
        }
    }
}

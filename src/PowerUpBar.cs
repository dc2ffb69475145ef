/*
 * Scales a bar's x to track a power-up level read from GameState each frame, animating each change
 * over several frames. Update picks the level by _powerUpName and starts FillBar whenever it
 * differs from last frame's value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpBar : MonoBehaviour {


    private float _barDisplay;
    [SerializeField]
    private Vector2 _size;

    [SerializeField]
    private string _powerUpName;
    [SerializeField]
    private int _powerUpThreshold = 10;
    [SerializeField]
    private int _currentLevel;

    Coroutine _barFillingCoroutine;
 
    private void Update() {

        if (Input.GetKeyDown(KeyCode.A)) {
            GameState.IncreaseCannon();
        }

        int prevLevel = _currentLevel;

        if (_powerUpName == "Speed") {
            _currentLevel = GameState.currentBoost;
            Debug.Log(_currentLevel);
        }
        else if(_powerUpName == "Cannon") {
            _currentLevel = GameState.cannonMeter;
        }

        if (_currentLevel != prevLevel) {
            _barFillingCoroutine = StartCoroutine(FillBar(prevLevel, _currentLevel));
        }

    }

    private IEnumerator FillBar(int initialLevel, int targetLevel) {

        float interpolator = 0.0f;

        while (interpolator < 1.0f) {
            // The x scale is level divided by _powerUpThreshold, so level 5 with threshold 10
            // gives 0.5; interpolator grows by 0.1 per frame, so the animation takes about ten
            // frames.
            transform.localScale = new Vector3(Mathf.Lerp(initialLevel, targetLevel, interpolator) / _powerUpThreshold, transform.localScale.y, transform.localScale.z);
            yield return null;

            interpolator += 0.1f;
        }

        transform.localScale = new Vector3((float)targetLevel / _powerUpThreshold, transform.localScale.y, transform.localScale.z);

    }

}

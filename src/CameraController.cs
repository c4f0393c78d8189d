/*
 * Moves and resizes the orthographic camera with DOTween tweens. Zoom fits a horizontal span, and
 * Shake jitters the camera briefly before tweening it back.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    public Camera mCamera;
    public float zoomDuration = 2;
    public float shakeDuration = 0.2f;

    /// <summary>
    /// The size is half the span plus a margin of 1: for x from -6 to 6 that gives 7. With a
    /// current size of 5, the camera also rises by half the growth, which is 1 unit.
    /// StopAllCoroutines ends any running shake, so it cannot tween back to an old spot.
    /// </summary>
    public void Zoom(float minPositionX, float maxPositionX)
    {
        StopAllCoroutines();

        float margin = 1;
        float neededSize = ((maxPositionX - minPositionX) / 2) + margin;
        float sizeDelta = (neededSize - Camera.main.orthographicSize) / 2;

        mCamera.DOOrthoSize(neededSize, zoomDuration);
        transform.DOMove(new Vector3((maxPositionX + minPositionX) / 2, transform.position.y + sizeDelta, transform.position.z), zoomDuration);
    }

    public void Shake()
    {
        StartCoroutine(ScreenShake());
    }

    IEnumerator ScreenShake()
    {
        Vector3 currentPosition = transform.position;

        float progress = 0;
        // Adds three times the frame time per step, giving about a third of a second of jitter
        // with a new random target each frame within 0.5 units.
        while (progress <= 1)
        {
            Vector2 randomPos = Random.insideUnitCircle / 2;
            transform.DOMove(currentPosition + new Vector3(randomPos.x, randomPos.y, currentPosition.z), shakeDuration);
            progress += Time.deltaTime * 3;
            yield return null;
        }

        transform.DOMove(currentPosition, shakeDuration);
    }
}

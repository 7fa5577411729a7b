/*
 * Sets up one batter in a test scene and has it run sixteen laps of the bases while the camera
 * follows it. Start runs as a coroutine: it waits for the outfit manager to finish initializing,
 * dresses and activates that manager's batter, then queues every leg up front. Update copies the
 * inspector speed into the batter each frame, so the pace can be tuned live while the laps play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SandboxStepManager : MonoBehaviour
{
  public CameraManager cameraManager;
  /// <summary>
  /// Stays null until Start has finished waiting on the outfit manager; Update checks for that.
  /// </summary>
  Batter batter;
  /// <summary>
  /// Copied into batter.currentSpeed every frame, so editing it in the inspector changes the
  /// running pace right away.
  /// </summary>
  public float speed = 1.0f;

  /// <summary>
  /// Unity runs an IEnumerator Start as a coroutine, which lets this method pause on the outfit
  /// initialization while Update keeps being called each frame.
  /// </summary>
  private IEnumerator Start()
  {
    // Yielding on the nested coroutine holds everything below until OutfitManager.Init completes,
    // because the texture update and the Batter property come from that manager.
    yield return StartCoroutine(AppManager.Instance.OutfitManager.Init());
    // The texture is applied before the batter object is fetched and activated, using home uniform
    // "1" and player "2"; the same player record is looked up again for batter.Init.
    AppManager.Instance.OutfitManager.UpdateBatterTexture(AppManager.Instance.StorageManager.Configuration.Uniforms.Items["1"].HomeUniform, AppManager.Instance.StorageManager.PlayerDataList.getByID("2"));
    batter = AppManager.Instance.OutfitManager.Batter;
    batter.gameObject.SetActive(true);
    batter.Init(AppManager.Instance.StorageManager.PlayerDataList.getByID("2"));
    // The camera is pointed at the batter before any movement is queued, so the first leg is
    // already tracked.
    cameraManager.FollowPlayer(batter);

    // Sets the batter's starting spot to position 0 so that the first queued leg toward base 1
    // starts from there.
    batter.InitPosition(0);
    // Each group of four calls queues one full lap toward bases 1, 2, 3 and 4, all with the same
    // false flags; sixteen groups follow, giving 64 queued legs in all.
    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);

    batter.QueueRunToBaseWithRounding(1, false, false, false);
    batter.QueueRunToBaseWithRounding(2, false, false, false);
    batter.QueueRunToBaseWithRounding(3, false, false, false);
    batter.QueueRunToBaseWithRounding(4, false, false, false);
  }

  void Update()
  {
    // Update starts running while Start is still waiting on the outfit coroutine, so batter can be
    // null here during the first frames.
    if (batter == null) return;
    batter.currentSpeed = speed;    
  }
}

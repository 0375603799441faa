using UnityEngine;

public static class PositionChanger
{
    public static Vector3   cameraDirection;
    public static Quaternion CamRotation;

    /// <summary>
    /// Must run before MovePosition. cameraDirection is the unit direction from (-5, 0, 2) toward
    /// the main camera.
    /// </summary>
    public static void CalculateVector()
    {
        Transform cameraTransform = Camera.main.transform;
        CamRotation               = cameraTransform.rotation;
        cameraDirection           = cameraTransform.position - new Vector3(-5, 0, 2);
        cameraDirection.Normalize();
    }

    public static void MovePosition( GameObject img, int position )
    {
        // Offset length is (random + position) / 7. Position 4 gives 0.57 to 0.71.
        Vector3 vec = cameraDirection * ( Random.value + position ) / 7 ;

        img.transform.localPosition = vec;
    }
}

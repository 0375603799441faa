using UnityEngine;

public static class PositionChanger
{
    public static Vector3   magicVector;
    public static Quaternion CamRotation;

    /// <summary>
    /// Must run before MovePosition. magicVector is the unit direction from (-5, 0, 2) toward the
    /// main camera.
    /// </summary>
    public static void CalculateVector()
    {
        Transform someTransform = Camera.main.transform;
        CamRotation             = someTransform.rotation;
        magicVector             = someTransform.position - new Vector3(-5, 0, 2);
        magicVector.Normalize();
    }

    public static void MovePosition( GameObject img, int position )
    {
        // Offset length is (random + position) / 7. Position 4 gives 0.57 to 0.71.
        Vector3 vec = magicVector * ( Random.value + position ) / 7 ;

        img.transform.localPosition = vec;
    }
}

/*
 * Holds the inspector-assigned achievement list and looks entries up either by array index with a
 * one-based level, or by scanning for a matching identifier.
 */
using UnityEngine;

public class AchievementsInfo : MonoBehaviour {

    [SerializeField]
    private Achievement[] achievements;

    public Achievement[] Achievements
    {
        get { return achievements; }
    }
    
    public Sprite ReturnSpriteOfTopAchievement(int _id, int _indx)
    {
        // Levels are one-based: level 3 becomes index 2, the highest index the check below allows.
        _indx--;
        Sprite answer = null;
        if (_id < achievements.Length && _indx < 3)
        {
            answer = Achievements[_id].levelSprite[_indx];
        }
        return answer;
    }

    public string ReturnAchievementName(Achieve id)
    {
        return GetAchievement(id).name;
    }
		
    public Achievement GetAchievement(Achieve type)
    {
        foreach (Achievement achievement in achievements)
        {
            if (type == achievement.ID)
                return achievement;
        }
        return null;
    }
}

/*
 * Fills a menu entry's text fields from a mech stats asset and, while the pointer hovers over it,
 * shows a preview model of that mech. Hovering spawns one preview at a time under a preview
 * parent, and leaving removes it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UIElements;

public class MenuMechInfo : MonoBehaviour
{
    [SerializeField] PlayerStats mech;

    [SerializeField] TextMeshProUGUI mechName;
    [SerializeField] TextMeshProUGUI armourPoints;
    [SerializeField] TextMeshProUGUI baseSpeed;
    [SerializeField] TextMeshProUGUI boostSpeedMultiplier;
    [SerializeField] TextMeshProUGUI boostInvinciblityTime;
    [SerializeField] TextMeshProUGUI boostCooldownTime;


    [Header("Preview")]
    [SerializeField] GameObject parentForModel;
    GameObject mechModel;


    private void Start()
    {
        // Numbers are shown with default ToString formatting, without units.
        mechName.text = mech.mechName;
        armourPoints.text = mech.maximumArmourPoints.ToString();
        baseSpeed.text = mech.baseSpeed.ToString();
        boostSpeedMultiplier.text = mech.boostSpeedMultiplier.ToString();
        boostInvinciblityTime.text = mech.boostInvincibleTime.ToString();
        boostCooldownTime.text = mech.boostCooldownTime.ToString();

    }

    public void HoverEnterBehaviour()
    {
        // Clears any preview still alive from an earlier enter, so repeated enters without an exit
        // do not stack models.
        if (mechModel != null)
        {
            Destroy(mechModel);
        }
        
        
        
        GameObject model = Instantiate(mech.mechModel, parentForModel.transform);
        // Places the model at the preview parent's origin; the rotation is set in world space, so
        // the model faces world forward whatever the parent's orientation.
        model.transform.localPosition = Vector3.zero;
        model.transform.rotation = Quaternion.identity;

        mechModel = model;
    }

    public void HoverExitBehaviour()
    {
        Destroy(mechModel);
    }
}

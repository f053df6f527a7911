/*
 * Fills the terrain with a grid of copies of a template slot, sized by the GameObject's name. Each
 * copy is parented to this terrain. If an AquilaManagement sits on the same object, each copy is
 * also registered with it. The template is destroyed afterwards.
 */
using UnityEngine;

public class ArrayTerrainFarm : MonoBehaviour
{
    /// <summary>
    /// Template whose position is the first cell and whose rotation every copy takes.
    /// </summary>
    public GameObject Slot;
    
    // Start is called before the first frame update
    void Start()
    {
        // Each known name maps to a row and column count, so TerrainFarmSud gets 20 x 5 = 100
        // slots. A name that matches none builds no grid and keeps the template.
        if(transform.name == "TerrainFarmSud")
            InstantiateSlots("TerrainFarmSud", 20, 5);
        if(transform.name == "TerrainFarmCenterSudEst")
            InstantiateSlots("TerrainFarmCenterSudEst", 7, 5);
        if(transform.name == "TerrainFarmCenterNordOvest")
            InstantiateSlots("TerrainFarmCenterNordOvest", 7, 2);
        if(transform.name == "TerrainFarmCenterNordEst")
            InstantiateSlots("TerrainFarmCenterNordEst", 7, 2);
        if(transform.name == "TerrainFarmSmallCenterSudOvest")
            InstantiateSlots("TerrainFarmSmallCenterSudOvest", 2, 7);
        if(transform.name == "TerrainFarmSmallCenterSudEst")
            InstantiateSlots("TerrainFarmSmallCenterSudEst", 2, 7);
        if(transform.name == "TerrainFarmSmallCenterNordEst")
            InstantiateSlots("TerrainFarmSmallCenterNordEst", 2, 6);
        if(transform.name == "TerrainFarmSmallCenterNordOvest")
            InstantiateSlots("TerrainFarmSmallCenterNordOvest", 2, 6);
        if(transform.name == "TerrainFarmNordEst")
            InstantiateSlots("TerrainFarmNordEst", 11, 2);
        if(transform.name == "TerrainFarmNordOvest")
            InstantiateSlots("TerrainFarmNordOvest", 11, 2);
        if(transform.name == "TerrainFarmCenterSudOvest")
            InstantiateSlots("TerrainFarmCenterSudOvest", 7, 5);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void InstantiateSlots(string name, int row, int column){
        Vector3 target_position = Slot.transform.position;
        GameObject slot_instantiated;

        // Columns advance 0.85 units along +x. Each new row returns to the template's x and moves
        // 0.75 units along -z.
        for(int i = 0; i < row; i++){
            for(int j = 0; j < column; j++){
                slot_instantiated = Instantiate(Slot, target_position, Slot.transform.rotation);
                // Reset to unit scale, because the copy's scale would otherwise be the template's
                // world scale reinterpreted under the new parent.
                slot_instantiated.transform.localScale = new Vector3(1f,1f,1f);
                // The row index is appended and then the column index, so row 2, column 3 adds
                // "23".
                slot_instantiated.name = slot_instantiated.name + i.ToString() + j.ToString();
                slot_instantiated.transform.parent = transform;

                // Registers each copy as a possible eagle target.
                AquilaManagement s = GetComponent<AquilaManagement>();
                if (s){
                    s.AddSlotsWhereAquilaCanGo(slot_instantiated);
                }
                target_position += new Vector3(0.85f, 0, 0);
            }

            target_position = new Vector3(Slot.transform.position.x, target_position.y, target_position.z);
            target_position = target_position + new Vector3(0, 0, -0.75f);
        }

         // Removing the template leaves only the generated grid.
         Destroy(Slot);

    }
}

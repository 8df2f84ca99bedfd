/*
 * Test scene that builds a 10x10 sprite grid labelled with each cell's coordinates, then runs a
 * coroutine that keeps enlarging the grid and paints every cell a random colour on each tick.
 */
using System.Collections;
using UnityEngine;

public class TextProbeController : MonoBehaviour
{

    private GameObject mainFieldSbmGO;
    private SpriteBlockManager mainFieldManager;

    // Start is called before the first frame update
    void Start()
    {
        // The grid manager is created from a prefab loaded from Resources and placed at this
        // object's transform.
        GameObject goSbm = Resources.Load("Prefabs/SpriteBlockManager") as GameObject;
        mainFieldSbmGO = Instantiate(goSbm, transform.position, transform.rotation);
        mainFieldManager = mainFieldSbmGO.GetComponent<SpriteBlockManager>();
        mainFieldManager.setCount( 10, 10);
        mainFieldManager.setTileGap( 0f, 0.3f); // no gaps for calc, next view 0.3f gap
        mainFieldManager.fillAll();
        mainFieldManager.setPosition(-5, -5);

        for (int x = 0; x < mainFieldManager.getWidth(); x++)
        {
            for (int y = 0; y < mainFieldManager.getHeight(); y++)
            {
                // Each cell shows its own "x,y" position.
                mainFieldManager.get(x, y).setText("" + x + "," + y);
            }
        }

        // Started by name with 10, which gives a wait of 10/10000 = 0.001 seconds between ticks.
        StartCoroutine("setForCellsAfterXSecs", 10);
    }

    IEnumerator setForCellsAfterXSecs( int argSeconds)
    {
        for (int timeTick = 0; timeTick < 1000; timeTick++)
        {
            // The scale rises from 1 toward 1.999 over the 1000 ticks.
            mainFieldManager.setCommonScale(1 + timeTick / 1000f);
             for ( int x = 0; x < mainFieldManager.getWidth(); x++)
            {
                for( int y = 0; y < mainFieldManager.getHeight(); y++)
                {
                    mainFieldManager.get( x, y).setColor( new Color(Random.value, Random.value, Random.value));
                }
            }
            yield return new WaitForSeconds( argSeconds / 10000f);

        }
    }

}

/*
 * At start, fills a grid of cells 12 units apart with layout prefabs. Each cell gets one of three
 * layouts with equal chance.
 */
using UnityEngine;

public class MapGeneration : MonoBehaviour
{

    public GameObject Layout1;
    public GameObject Layout2;
    public GameObject Layout3;
    int[] x = { -108, -96, -84, -72, -60, -48, -36, -24, -12, 00, 12, 24, 36, 48, 60, 72, 84, 96, 108 };
    int[] y = { -60, -48, -36, -24, -12, 0, 12, 24, 36, 48, 60 };
    void Start()
    {
        
        // Both loops start at index 1 and stop before the last index, so only inner cells are
        // filled. That covers x from -96 to 96 and y from -48 to 48, which is 17 × 9 = 153
        // layouts.
        for(int j = 1; j < x.Length - 1; j++){
            for(int i = 1; i < y.Length - 1; i++){
               // The integer Random.Range excludes 4, so roll is 1, 2 or 3 and exactly one branch
               // runs.
               int roll = Random.Range(1,4);
               if(roll == 1){ 
               Instantiate(Layout1, new Vector3(x[j], y[i], 10), transform.rotation);
               } else if(roll == 2){
               Instantiate(Layout2, new Vector3(x[j], y[i], 10), transform.rotation);
               } else if(roll == 3){
               Instantiate(Layout3, new Vector3(x[j], y[i], 10), transform.rotation);
               }
            }
        }
    }
}

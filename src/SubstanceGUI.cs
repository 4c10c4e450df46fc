/*
 * Shows an on-screen window for editing the procedural properties of the chosen spacecraft, plus
 * six buttons that switch between models. Start reads the preview renderer's material and OnGUI
 * draws the window and buttons. VehiclePropertiesGUI turns each property description into a
 * slider, colour picker or option grid and writes changes back. DeactivateSpacecrafts swaps
 * SpacecraftSubstance and curProperties to the chosen model. _curModel (1 to 6) is shared state
 * that indexes spacecrafts and craftIcons as _curModel-1, and Update rotates every model and
 * recolours the icons each frame.
 */
using UnityEngine;

/// <summary>
/// Substance GUI helper
/// </summary>
public class SubstanceGUI : MonoBehaviour
{

      Rect _mainGuiRect;
	  Vector2 _scrollVal;

      public Texture2D colorPicker;//substance blend color picker

      public Transform previewMaterial;//Mesh object

      public Transform[] spacecrafts;//different model substances

      public GUITexture[] craftIcons;

      /// <summary>
      /// Stored as a 1-based model number, so the default 3 highlights craftIcons[2].
      /// </summary>
      int _curModel=3;//current Substance


      ProceduralPropertyDescription[] curProperties;//current substance procedural properties
      
	  ProceduralMaterial SpacecraftSubstance;//store current substance procedural properties

     void Start() {

                // get the first substance & properties
                SpacecraftSubstance = previewMaterial.GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
                curProperties = SpacecraftSubstance.GetProceduralPropertyDescriptions();

                manageIconColors();
      
      }


     void OnGUI()
      {
          // Anchored to the right edge, 300 pixels wide and full screen height; y is carried over
          // from the previous rect, which starts at zero.
          _mainGuiRect = new Rect(Screen.width - 300, _mainGuiRect.y, 300, Screen.height);
          // positioning and sizing the Gui

          // guard
          if (SpacecraftSubstance)
          {
              GUI.Window(0, _mainGuiRect, VehiclePropertiesGUI, "Spacecraft Paint");


          }
          else
              Debug.LogWarning("Cant find a substance on this Transform: " + previewMaterial.name);
         
		  

          //auto show select spacecraft
          if (GUI.Button(new Rect(100, Screen.height - 67, 56, 62), "1"))
          {
              // _curModel must be set before DeactivateSpacecrafts, which reads it to pick the new
              // substance; the next line then assigns that substance to the preview renderer.
              _curModel = 1;
              DeactivateSpacecrafts();
              previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
          }

		  if (GUI.Button(new Rect(160, Screen.height - 67, 56, 62), "2"))
		  {
			  _curModel = 2;
			  DeactivateSpacecrafts();
			  previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		  }
		  
		  
		  if (GUI.Button(new Rect(220, Screen.height - 67, 56, 62), "3"))
		  {
			  _curModel = 3;
			  DeactivateSpacecrafts();
			  previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		  }

		  
		  if (GUI.Button(new Rect(280, Screen.height - 67, 56, 62), "4"))
		  {
			  _curModel = 4;
			  DeactivateSpacecrafts();
			  previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		  }

		  
		  
		  if (GUI.Button(new Rect(340, Screen.height - 67, 56, 62), "5"))
		  {
			  _curModel = 5;
			  DeactivateSpacecrafts();
			  previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		  }

		  
		  if (GUI.Button(new Rect(400, Screen.height - 67, 56, 62), "6"))
		  {
			  _curModel = 6;
			  DeactivateSpacecrafts();
			  previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		  }

     }



     void VehiclePropertiesGUI(int guiID)
     {
         // The scroll position is kept in a field so it survives between GUI calls.
         _scrollVal = GUILayout.BeginScrollView(_scrollVal);

		 //auto show property of substance Gui
         for (int i = 0; i < curProperties.Length; i++)
         {
			 
             ProceduralPropertyDescription prop = curProperties[i];

             // check for the current substance procedural property avalibility , dispaly the ui

             ProceduralPropertyType type = curProperties[i].type;

             if (type == ProceduralPropertyType.Float)//for float
             {
                 // Float properties without a range get no control.
                 if (prop.hasRange)
                 {
                     GUILayout.Label(prop.name);
                     float originalVal = SpacecraftSubstance.GetProceduralFloat(prop.name);
                     float val = originalVal;
                     val = GUILayout.HorizontalSlider(val, prop.minimum, prop.maximum);
                     // The value is written back only when the slider moved.
                     if (val != originalVal)
                     {
                         SpacecraftSubstance.SetProceduralFloat(prop.name, val);
                     }
                 }
             }

             else if (type == ProceduralPropertyType.Color4)//for color
             {
                      GUILayout.Label(prop.name);
                      
                      Color originalColor = SpacecraftSubstance.GetProceduralColor(prop.name);
                      Color color = originalColor;

					  //######Color blend##################//
                      Rect labelRect = GUILayoutUtility.GetLastRect();

                      //make button beside slider bar
                      if(GUILayout.RepeatButton(colorPicker)){
                           Vector2 mousePos = Event.current.mousePosition;
                           // The mouse position becomes an offset relative to the label drawn just
                           // above. For example, mouse (130, 220) with the label at (20, 200)
                           // gives _x 100 and _y 25, and the pixel read is GetPixel(100, -25)
                           // because y is negated.
                           float _x = mousePos.x - labelRect.x -10;
                           float _y = mousePos.y - labelRect.y +5;

							//get pixel with offset 
						   int localColorX = System.Convert.ToInt32(_x);
                           int localColorY = System.Convert.ToInt32(_y);
                           Color localpixel = colorPicker.GetPixel(localColorX, - localColorY);
          


                           color = localpixel;
                           }

                          if (color != originalColor)
                              {
                           SpacecraftSubstance.SetProceduralColor(prop.name, color);
                              }
              }


             else if (type == ProceduralPropertyType.Enum)//for enum
             {
                                      GUILayout.Label(prop.name);
                              
                                      int originalE = SpacecraftSubstance.GetProceduralEnum(prop.name);
                                      int e = originalE;
                                      string[] labels = prop.enumOptions;
                                      // With one column, the options are listed vertically and the
                                      // chosen index is returned.
                                      e = GUILayout.SelectionGrid(e, labels, 1);
                                      if (e != originalE)
                                      {
                                          SpacecraftSubstance.SetProceduralEnum(prop.name, e);
                                      }
             }
         }
		 
		 // Runs on every call of this window function, after all property edits of that pass.
		 SpacecraftSubstance.RebuildTextures();//Auto rebulid textures 
        
         GUILayout.EndScrollView();
     }


     void DeactivateSpacecrafts() 
     {
          // auto select substance by different models

                 for (int i = 0; i < 6; i++)
                 {
                     spacecrafts[i].gameObject.SetActiveRecursively(false);
                 }
                 // Writes the new model number into the outgoing substance before
                 // SpacecraftSubstance is replaced. The replacement is the material of child
                 // "Spacecraft0N" under spacecrafts[N-1]; for example, model 4 looks up
                 // "Spacecraft04" under spacecrafts[3].
                 SpacecraftSubstance.SetProceduralFloat("Select_Model",_curModel);
                 SpacecraftSubstance = spacecrafts[_curModel-1].FindChild("Spacecraft0"+ _curModel).GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;


                 // All six models are hidden first and only the chosen one is shown again, and
                 // curProperties now lists the new substance's properties.
                 curProperties = SpacecraftSubstance.GetProceduralPropertyDescriptions();
                 spacecrafts[_curModel-1].gameObject.SetActiveRecursively(true);             
     }

     void Update() {

		 RotateObjects();
		 manageIconColors();

     }
     
	void manageIconColors(){
                  
                  // Both colours are read from the current substance, so the icons follow window
                  // edits on the next Update.
                  Color colParts = SpacecraftSubstance.GetProceduralColor("Parts_Color");
                  Color colGlass = SpacecraftSubstance.GetProceduralColor("Glass_Color");
             
				  //######make icons color######//

                  for (int i = 0; i < 6; i++) { 
                                  // Result: every icon takes the glass colour, and the current
                                  // model's icon takes the parts colour.
                                  craftIcons[i].color = colGlass;
                                  craftIcons[_curModel-1].color = colParts;
      }


}

    void RotateObjects () {
                   // Scaling by Time.deltaTime gives 15 degrees per second around Y, whatever the
                   // frame rate.
                   float degreesPerSecond = 15f;
                   //######roation all objects######//
                   
                           for (int i = 0; i < 6; i++)
                           { 
                               spacecrafts[i].transform.Rotate (0, degreesPerSecond * Time.deltaTime, 0);
                           }                
                   previewMaterial.transform.Rotate (0, degreesPerSecond * Time.deltaTime, 0);
            }

}

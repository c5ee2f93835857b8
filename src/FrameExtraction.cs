using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using System.IO;

namespace TorriNia
{
    class FrameExtraction
    {
        //variable declaration
        private String path; //full file path of video (e.g., C:\videos\older_woman_qcif.yuv)
        private int width;  //width of video in pixels
        private int height;     //height of video in pixels
        private int mode;  //mode 0 -> extracting all frames (luma and chroma) | 1 -> extracting only luma frames
        private int skip;  //number of frame that should be skipped after every step
        private int totalframes;   //total number of frames in video

        // Accessor-definitions
        public string Path { get => path; set => path = value; }
        public int TotalFrames { get => totalframes; set => totalframes = value; }
        public int Width { get => width; set => width = value; }
        public int Height { get => height; set => height = value; }
        public int Mode { get => mode; set => mode = value; }
        public int Skip { get => skip; set => skip = value; }

        //function for varibale test (printing) 
        public void Frame_Extraction_Test() //prints the path, width, height, skip, mode and total frames
        {
            Console.WriteLine("///// FRAME EXTRACTION TEST /////");
            Console.WriteLine(Path);
            Console.WriteLine(Width);
            Console.WriteLine(Height);
            Console.WriteLine(Skip);
            Console.WriteLine(Mode);
            Console.WriteLine(TotalFrames);
            Console.WriteLine("///// FRAME EXTRACTION TEST /////");
        }

        //frame extraction
        public void OpenFileForExtraction()
        {
            //extraction
            if (File.Exists(Path)) //true/false
            {
                FileInfo F = new FileInfo(Path); //file path gets analyzed
                string video_path = System.IO.Path.GetDirectoryName(Path); //directory path
                string source_extension = F.Extension; //file endung
                string source_name_without_extension = System.IO.Path.GetFileNameWithoutExtension(Path); //file name without file extension

                Console.WriteLine(TotalFrames);

                //define file name, path and create empty streamWriter and filestream variable
                string destination_path;
                string destination_path_infofile;
                String destination_path_name;

                //check: extraction mode
                if (Mode == 0) //extract luma+chroma
                {
                    destination_path = video_path + "\\" + source_name_without_extension + "_all_Skip" + Skip + source_extension; //complete file path
                    destination_path_infofile = video_path + "\\" + source_name_without_extension + "_all_Skip" + Skip + ".txt"; //complete info file path  
                    destination_path_name = source_name_without_extension + "_all_Skip" + Skip + ".yuv"; //file name for info txt file

                }
                else //extract only luma
                {
                    //combine file and destionation atribute -> create file
                    destination_path = video_path + "\\" + source_name_without_extension + "_luma_Skip" + Skip + source_extension;
                    destination_path_infofile = video_path + "\\" + source_name_without_extension + "_luma_Skip" + Skip + ".txt";
                    destination_path_name = source_name_without_extension + "_luma_Skip" + Skip + ".yuv";
                }

                try
                {   //extraction of video
                    //calculate new frame number defined by skip
                    int number_of_frames = 0; //count frame to be extracted
                    for (int i = 1; i <= TotalFrames; i++) //check all frames within original video, numbered from 1 as below
                    { //real frame number % number of frame to skip
                        if (skip == 1 || i % (Skip) == 1) //if skip = 1 -> all frames shoud be extracted
                        {
                            number_of_frames += 1;
                        }
                    }
                    Console.WriteLine("Frames to be extracted: {0}", number_of_frames);
                    using (StreamWriter sw = new StreamWriter(destination_path_infofile))
                    {   //writing infofile
                        using (FileStream destination = new FileStream(destination_path, FileMode.Create, FileAccess.Write))
                        {   //using selected source file (complete file path), open file for reading
                            using (FileStream source = new FileStream(Path, FileMode.Open, FileAccess.Read))
                            {
                                int framenumber = 1; //start value (prefered first frame)
                                //calculate fragments of single frame
                                int ySize = Width * Height; //number of bytes building a luma frame (Y)
                                int uvSize = Width * Height / 2; //number of bytes building both chroma frames (U and V) (exactly half size of Y) 
                                int bufferSize = ySize + uvSize; //one frame = Y + U + V
                                byte[] readBuffer = new byte[bufferSize]; //read bytes (as buffer for reading/writing)

                                int written_frames = 0;

                                sw.WriteLine("### This file was generated automatically and includes information regarding 'Filename', 'Mode', 'Extracted Frames' and '#Extracted Frames'###");
                                sw.WriteLine("Filename:\t\t" + destination_path_name);
                                if (Mode == 0)
                                {
                                    sw.WriteLine("Mode:\t\t\tLuma + Chroma");
                                }
                                else
                                {
                                    sw.WriteLine("Mode:\t\t\tLuma");
                                }
                                sw.Write("Frame(s):\t\t");

                                while (true)
                                {
                                    //read file information within buffer
                                    int source_bytes = source.Read(readBuffer, 0, readBuffer.Length);
                                    //break while-loop if no more information could be read
                                    if (source_bytes < 1) { break; }

                                    //single frame extraction - check: selected extraction mode 
                                    if (skip == 1 || framenumber % (Skip) == 1) //only certain frames extracted
                                    {
                                        written_frames = written_frames + 1;
                                        //infofile composition
                                        if ((framenumber + skip) > TotalFrames)
                                        {
                                            sw.WriteLine(framenumber);
                                        }
                                        else
                                        {
                                            sw.Write(framenumber + ", ");
                                        }
                                        //check mode selected during kick-off
                                        switch (Mode)
                                        {
                                            case 0:
                                                destination.Write(readBuffer, 0, source_bytes); //drain buffer bytes
                                                break;
                                            case 1:
                                                destination.Write(readBuffer, 0, Math.Min(source_bytes, readBuffer.Length - (uvSize))); //skip chroma from read bytes
                                                break;
                                            default:
                                                break;
                                        }
                                    }

                                    framenumber = framenumber + 1; //next frame should be extracted in next buffer
                                }

                                sw.WriteLine("#Frames:\t\t" + written_frames);
                            }
                        }
                    }

                }
                //error description
                catch (Exception e)
                {
                    Console.WriteLine("Error opening file ‘{0}’. \n {1}", Path, e);
                    throw new FileNotFoundException("Error opening file: " + Path, e);
                }
            }
        }
    }
}

/*
 * Signal types for carousel page changes: RequestCarouselSwitch asks for a page, CarouselSwitching
 * announces the target before the move, and CarouselSwitched reports the from and to pages
 * afterwards.
 */
using AsPerSpec;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Views.Carousel;
using GalraLio.Shared.Utils;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public sealed class CarouselSwitchedData {
        public CarouselPlateType From { get; set; }
        public CarouselPlateType To { get; set; }
    }

    [Implements]
    public class CarouselSwitched : Signal<CarouselSwitchedData> {
    }
    
    [Implements]
    public class RequestCarouselSwitch : Signal<CarouselPlateType> {
    }
    
    [Implements]
    public class CarouselSwitching : Signal<CarouselPlateType> {
    }
}

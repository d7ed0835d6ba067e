// The app tests share MAUI's and the container's static state (Application.Current, the dispatcher, ContainerLocator): run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
